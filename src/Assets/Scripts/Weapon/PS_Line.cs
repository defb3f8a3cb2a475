/*
 * Turns the particle line on and off. True plays the system and its children; false stops new
 * emission but lets live particles finish.
 */
using UnityEngine;

/// <summary>
/// Линия частиц от оружия до цели
/// </summary>
public class PS_Line : MonoBehaviour
{
    public ParticleSystem m_Particles;
    public float countParticles;
    public float distance;
    public float ParticleRotationRadian;

    public bool IsEmiting
    {
        set
        {
            if (value)
                m_Particles.Play(true);
            else
                m_Particles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
    }
}
