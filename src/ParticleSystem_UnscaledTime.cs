/*
 * Advances the particle system each frame by unscaled time through Simulate without restarting, so
 * it keeps playing when Time.timeScale is 0.
 */
using UnityEngine;

public class ParticleSystem_UnscaledTime : MonoBehaviour
{
    private ParticleSystem m_ParticleSystem;
    public bool m_WithChildren = true;

    void Awake()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (m_ParticleSystem != null)
        {
            m_ParticleSystem.Simulate(Time.unscaledDeltaTime, m_WithChildren, false);
        }
    }
}
