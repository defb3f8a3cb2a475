/*
 * Picks a gun sprite and a shoot-point pose from a table of angle ranges, based on the aim
 * direction. It resets to the rightward pose at start and whenever the game ends. Editor
 * context-menu commands copy the current shoot-point pose back into a table entry for authoring.
 */
using UnityEngine;

public class RotateGunSprite : MonoBehaviour
{
        public GunPositionOptions[] gunPositions;
        public SpriteRenderer m_spriteRender;
        public Transform shootPoint;


        private void OnEnable()
        {
                // GamePlayManager.instance must exist before this component is enabled.
                GamePlayManager.instance.OnGameEnded += OnGameEnded;
        }

        private void OnDisable()
        {
                GamePlayManager.instance.OnGameEnded -= OnGameEnded;
        }

        private void Start()
        {
                ReetWeapon();
        }

        private void ReetWeapon()
        {
                RotateTo(Vector3.right);      
        }
        
        private void RotateToPoint(Vector2 point)
        {
                // The difference points from point toward this object, so the chosen pose faces
                // away from point.
                var dif =  (Vector2)transform.position - point;
                RotateTo(dif);
        }
        
        private void OnGameEnded()
        {
                ReetWeapon();
        }

        public void RotateTo(Vector2 toTargetDirection)
        {
                // The signed angle from this object's right axis falls in -180..180. An entry
                // matches only when the angle is strictly inside (minAngle, maxAngle), and the
                // first match wins. An angle exactly on a boundary matches nothing and keeps the
                // previous pose.
                var angle = Vector2.SignedAngle(transform.right, toTargetDirection);

                for (var i = 0; i < gunPositions.Length; i++)
                {
                        var p = gunPositions[i];
                        if (angle > p.minAngle && angle < p.maxAngle)
                        {
                                m_spriteRender.sprite = p.sprite;
                                shootPoint.localPosition = p.localPos;
                                shootPoint.localEulerAngles = p.localEulerAngles;
                                break;
                        }
                }
        }

        [ContextMenu("SaveFxStateFor_0")]
        private void SaveFxStateFor_0()
        {
                SaveFxStateFor(0);
        }

        [ContextMenu("SaveFxStateFor_1")]
        private void SaveFxStateFor_1()
        {
                SaveFxStateFor(1);
        }

        [ContextMenu("SaveFxStateFor_2")]
        private void SaveFxStateFor_2()
        {
                SaveFxStateFor(2);
        }

        [ContextMenu("SaveFxStateFor_3")]
        private void SaveFxStateFor_3()
        {
                SaveFxStateFor(3);
        }

        [ContextMenu("SaveFxStateFor_4")]
        private void SaveFxStateFor_4()
        {
                SaveFxStateFor(4);
        }

        [ContextMenu("SaveFxStateFor_5")]
        private void SaveFxStateFor_5()
        {
                SaveFxStateFor(5);
        }

        private void SaveFxStateFor(int index)
        {
                // Only the z angle is copied, and the stored x and y stay as they were. An index
                // past the end of the array throws.
                gunPositions[index].localEulerAngles.z = shootPoint.localEulerAngles.z;
                gunPositions[index].localPos = shootPoint.localPosition;
        }

        [ContextMenu("FXShootToStandartState")]
        private void FXShootToStandartState()
        {
                // Passes the point one unit to the left, which RotateToPoint turns into
                // Vector3.right, the same direction used on reset.
                RotateToPoint(transform.position + Vector3.left);
        }
   
}
