// Stand-in for Unity's coroutine yields, Time, Application, SceneManager and the script attributes.
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal object m_Current;
        internal Coroutine m_Waiter;
        internal int m_YieldFrame;
        internal double m_Until;
        internal bool m_Running, m_Finished;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double m_Until;

        public WaitForSecondsRealtime(float time)
        {
            m_Until = Engine.s_Unscaled + time;
        }

        public override bool keepWaiting => Engine.s_Unscaled < m_Until - Engine.Eps;
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true in this stub, so a yield on it resumes on the next frame; Unity's stays
        /// false until the operation completes.
        /// </summary>
        public virtual bool isDone => true;
    }

    public static class Time
    {
        public static float time => (float)Engine.s_Time;
        public static float deltaTime { get; internal set; } = (float)Engine.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = (float)Engine.FrameTime;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            // Taken from the PERSISTENT_DATA_PATH variable or a folder in the user profile, and
            // created if missing; Unity gives its own per-application folder.
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".zombie_ranch");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Fixed to Android here, whatever the host; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static bool isPlaying => true;

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.Quitting = true;
        }

        /// <summary>
        /// Only logs the address in this stub; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    [Flags]
    public enum HideFlags
    {
        HideInHierarchy = 1
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad,
        BeforeSceneLoad
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }

        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad)
        {
            this.loadType = loadType;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public int order { get; }

        public DefaultExecutionOrder(int order)
        {
            this.order = order;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class MultilineAttribute : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.s_PendingScene = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.s_ActiveScene };
    }
}
