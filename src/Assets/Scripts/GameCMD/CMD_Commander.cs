using UnityEngine;

public class CMD_Commander : MonoBehaviour
{
    [SerializeField] private string[] commandsOnAwake;
    [SerializeField] private string[] commandsOnStart;

    public void Awake()
    {
        if (commandsOnAwake != null && commandsOnAwake.Length > 0)
        {
            GameCMD.Execute(commandsOnAwake);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (commandsOnStart != null && commandsOnStart.Length > 0)
        {
            GameCMD.Execute(commandsOnStart);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
