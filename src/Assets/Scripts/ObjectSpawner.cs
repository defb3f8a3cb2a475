/*
 * Spawns count copies of a prefab at random x and y inside a box centred on this object, spread
 * evenly over time seconds. Each copy's ImpactBase components, children included, get this
 * spawner's powerMod. The box can be drawn as a gizmo while the object is selected.
 */
using System.Collections;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour {
    [SerializeField]
    GameObject prefab;
    [SerializeField]
    int count;
    [SerializeField]
    float time;
    [SerializeField]
    Bounds area;
    [SerializeField]
    bool showGizmos;
    [SerializeField]
    Color gizmoColor;
    // Start is called before the first frame update

    public float powerMod = 1;

    IEnumerator Start () {
        area.center = transform.position;
        // With time 3 and count 6, each spawn waits 0.5 s after the previous one; count 0 skips
        // the loop entirely.
        float timeStep = time / count;
        for (int i = 0; i < count; i++) {
            Vector2 randomPos = new Vector2 (Random.Range (area.min.x, area.max.x), Random.Range (area.min.y, area.max.y));
            GameObject go = Instantiate (prefab, randomPos, Quaternion.identity);
            ImpactBase[] impacts = go.GetComponentsInChildren<ImpactBase> ();

            for (int j = 0; j < impacts.Length; j++) {
                impacts[j].powerMod = powerMod;
            }
            yield return new WaitForSeconds (timeStep);
        }
    }
    private void OnDrawGizmosSelected () {
        if (showGizmos) {
            Gizmos.color = gizmoColor;
            Gizmos.DrawCube (transform.position, area.size);
        }
    }
}
