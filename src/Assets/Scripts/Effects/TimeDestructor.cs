using UnityEngine;

public class TimeDestructor : MonoBehaviour {

    public float deley = 1f;

    //Start is called before the first frame update
    void Start () {
        Destroy (gameObject, deley);
    }
}
