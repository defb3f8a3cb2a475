using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Plays the game as the host does: a new start on a save of the test's own, in a folder of its own
static class Game
{
    static readonly string folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Environment.ProcessId);

    public static UserSaves Save => UserSaves.instance;

    // Starts SCENE on the default save of a new player, changed by prepare
    public static void Start(string scene, Action<UserSaves> prepare = null)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        // offline: the network check asks a closed port of this machine
        Environment.SetEnvironmentVariable("INTERNET_CHECK_URL", "http://127.0.0.1:9/");
        Engine.Reset();
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
        Directory.CreateDirectory(folder);
        Host.Register();
        Save.SetSavedDataFromJsonString(Resources.Load<TextAsset>("UserSave").text);
        if (prepare != null)
        {
            prepare(Save);
        }
        Engine.LoadSceneNow(scene);
        Engine.Run(1);
    }

    // Closes the game and starts it again, reading the save from its file
    public static void Restart(string scene)
    {
        Engine.Reset();
        typeof(UserSaves).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Engine.LoadSceneNow(scene);
        Engine.Run(1);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
