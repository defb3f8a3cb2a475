/*
 * Lets code that has no MonoBehaviour of its own start coroutines. Run only adds the IEnumerator
 * to a list. A hidden runner object, created before the first scene loads, starts routines from
 * that list in its Update and removes them, so a routine begins on a later frame rather than at
 * the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace ZombieRanch.Utils
{
    /// Assistance with designer-friendly coroutine calls.
    public sealed class CoroutineHook
    {
        private class CoroutineRunner : MonoBehaviour
        {
            private void Update()
            {
                for (int i = 0; i < s_Coroutines.Count; i++)
                {
                    var c = s_Coroutines[i];
                    if (c != null)
                    {
                        StartCoroutine(c);
                        s_Coroutines.RemoveAt(0);
                        i--;
                    }
                }
            }
        }

        private static readonly List<IEnumerator> s_Coroutines = new List<IEnumerator>();

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Setup()
        {
            GameObject hook = new GameObject();
            hook.AddComponent<CoroutineRunner>();
            hook.hideFlags = HideFlags.HideInHierarchy;
            // Kept across scene loads, so started routines go on running after a scene change.
            GameObject.DontDestroyOnLoad(hook);
        }

        public static void Run(IEnumerator routine)
        {
            s_Coroutines.Add(routine);
        }
    }
}
