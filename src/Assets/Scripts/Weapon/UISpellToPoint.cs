/*
 * Spell button that is dragged onto the battlefield to pick a target point. A drag begins only if
 * the spell is ready. It then shows a marker with the drag sprite and sets the static isDrag flag,
 * which pauses the camera. While dragging, the marker follows the pointer's clamped world
 * position. On release the marker hides and the spell is cast, either launched from the home's
 * launch point toward the chosen position or placed directly at it. The flag then clears so the
 * camera resumes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UISpellToPoint : UISpellBase,
    IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private Sprite spriteMarkDrag;
    [SerializeField] private Vector2 offsetMarkDrag = Vector2.zero;

    public bool launchFromeHouse;
    public GameObject markDrag;
    public AudioSource soundLaunchProjectile;

    /// <summary>
    /// The flag is static, so it is shared by every spell button and pauses camera control during
    /// any drag.
    /// </summary>
    private static bool m_IsDrag = false;
    public static bool isDrag
    {
        get => m_IsDrag;
        private set
        {
            m_IsDrag = value;
            cameraController.SetPaused(m_IsDrag);
        }
    }
    
    private static CameraController cameraController => CameraController.instance;

    /// <summary>
    /// The screen point becomes a world point. Y is clamped by the spawner, then X is limited to
    /// the range from -100 to the home line's X at that Y. If the home line is at X 5, a drop at X
    /// 7 lands at 5.
    /// </summary>
    private static Vector2 CalculatePosForSpell(Vector2 screenPosition)
    {
        var worldPos = cameraController.ScreenToWorldPoint(screenPosition);
        var posY = Spawner.instance.GetClampedPosY(worldPos.y);
        var pos_X_Maxim = GamePlayManager.Get_X_Pos_on_Line_OF_Home(posY);
        var pos_x = Mathf.Clamp(worldPos.x, -100, pos_X_Maxim);
		
        var resultPos = new Vector2(pos_x, posY);
        return resultPos;
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (isReadyToUse)
        {
            markDrag.SetActive(true);
            markDrag.GetComponentInChildren<SpriteRenderer>().sprite = spriteMarkDrag;
            isDrag = true;
        }
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        // Drags that began while the spell was not ready never set the flag, so they are ignored
        // here and on release.
        if (isDrag)
        {
            markDrag.transform.position = CalculatePosForSpell(eventData.position) + offsetMarkDrag;
        }
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (isDrag)
        {
            markDrag.SetActive(false);

            var posInWorldSpace = CalculatePosForSpell(eventData.position);
            
            // In this mode the spell starts at the home's launch point and travels to the dropped
            // position; otherwise it appears at that position.
            if (launchFromeHouse)
            {
                var home = Home.instance;
                TryUseSpell(home.pointLaunchAmmo.position,Quaternion.identity, posInWorldSpace);

                if(soundLaunchProjectile != null)
                {
                    soundLaunchProjectile.Play();
                }
				
            }
            else
            {
                TryUseSpell(posInWorldSpace, Quaternion.identity);
            
            }

            // Reset after the spell is used, which also unpauses the camera.
            isDrag = false;

        }
    }
}
