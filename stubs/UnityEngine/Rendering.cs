// Stand-in for Unity's Animator, Renderer, SpriteRenderer, LineRenderer and ParticleSystem: plain state, nothing animated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
        /// <summary>
        /// Ignored here; Unity's SetBool sets the Animator parameter.
        /// </summary>
        public void SetBool(string name, bool value)
        {
        }
    }

    public class Renderer : Behaviour
    {
        /// <summary>
        /// A fixed 1x1x1 box around the transform here; Unity's bounds enclose what the renderer
        /// draws.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmitting
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }
        }

        [SerializeField] bool m_Loop = true;

        public MainModule main => new MainModule(this);

        public bool isEmitting { get; private set; }

        public void Play(bool withChildren = true)
        {
            isEmitting = true;
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            isEmitting = false;
        }
    }
}
