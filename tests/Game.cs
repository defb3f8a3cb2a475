using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Plays the game as the host does: a new start on a save of the test's own, in a folder of its own
static class Game
{
    /// <summary>
    /// Keyed by process, so two test runs never share their saves.
    /// </summary>
    static readonly string folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Environment.ProcessId);

    public static UserSaves Save => UserSaves.instance;

    // Starts SCENE on the default save of a new player, changed by prepare
    public static void Start(string scene, Action<UserSaves> prepare = null)
    {
        // The game takes its data folder from this variable.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        // offline: the network check asks a closed port of this machine
        Environment.SetEnvironmentVariable("INTERNET_CHECK_URL", "http://127.0.0.1:9/");
        Engine.Reset();
        // the win streak is a static of the game's session: earlier tests' wins would count
        typeof(GamePlayManager).GetField("countConsecutiveSuccessedGame", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        if (Directory.Exists(folder))
        {
            // Starts from an empty folder, so nothing saved by an earlier test is read back.
            Directory.Delete(folder, true);
        }
        Directory.CreateDirectory(folder);
        Host.Register();
        // The default save shipped with the game, the one a new player starts from.
        Save.SetSavedDataFromJsonString(Resources.Load<TextAsset>("UserSave").text);
        if (prepare != null)
        {
            prepare(Save);
        }
        // The scene loads only after PREPARE has run, so it is built on the changed save.
        Engine.LoadSceneNow(scene);
        Engine.Run(1);
    }

    // Closes the game and starts it again, reading the save from its file
    public static void Restart(string scene)
    {
        Engine.Reset();
        // With the instance cleared, the next access builds a new one.
        typeof(UserSaves).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Engine.LoadSceneNow(scene);
        Engine.Run(1);
    }

    // a player who has done every tutorial step
    public static void PastTheTutorials(UserSaves save)
    {
        foreach (var step in GamePlayData.TutorialSteps())
        {
            save.SetTutorialAsCompleted(step.id);
        }
    }

    // the base of a player past the tutorials, with these coins
    public static void Base(int money, Action<UserSaves> more = null)
    {
        Start("GamePlay", save =>
        {
            save.Money = money;
            PastTheTutorials(save);
            more?.Invoke(save);
        });
    }

    // from that base with 1000 coins and a gun of that range in the first slot, into the battle of the selected level
    public static void Play(float gunRange, Action<UserSaves> prepare = null)
    {
        Base(1000, save =>
        {
            save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.Slot_0);
            // The same range at every grade, so the gun's grade does not change it.
            Resources.Load<ConfigWeaponsList>("Configs/WeaponsList").weapons[0].distanceByGrades = Enumerable.Repeat(gunRange, GamePlayData.CountGrades).ToArray();
            prepare?.Invoke(save);
        });
        Assert.True(Host.Click("buttonPlay"));
    }

    // runs the game in steps of 0.1 s until CONDITION holds, at most SECONDS; whether it holds
    public static bool Until(Func<bool> condition, float seconds)
    {
        // The condition is checked before each 0.1 s step and once more at the end. Float steps
        // can add one extra step.
        for (float t = 0; t < seconds && !condition(); t += 0.1f)
        {
            Engine.Run(0.1f);
        }
        return condition();
    }

    // online: the network check asks SERVER, a server of the test on this machine, which keeps what is posted
    public static void Online(HttpListener server, List<string> posted = null)
    {
        // Port 0 lets the system choose a free port. The listener is stopped so that the
        // HttpListener can take it.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        server.Prefixes.Add(url);
        server.Start();
        Task.Run(() =>
        {
            try
            {
                while (server.IsListening)
                {
                    // Once the server is closed, GetContext throws, which ends the loop.
                    var context = server.GetContext();
                    if (posted != null && context.Request.HttpMethod == "POST")
                    {
                        posted.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                    }
                    // Every request is answered "ok".
                    context.Response.OutputStream.Write(Encoding.ASCII.GetBytes("ok"));
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        });
        Environment.SetEnvironmentVariable("INTERNET_CHECK_URL", url);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
