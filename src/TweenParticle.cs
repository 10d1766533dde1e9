using UnityEngine;
using System;

[RequireComponent(typeof(ParticleSystem))]
public class TweenParticle : MonoBehaviour
{
  [SerializeField]
  private Transform target;
  [SerializeField]
  private float duration = 5f;

  private ParticleSystem ps;
  private ParticleSystem.Particle[] m_Particles;
  private float startTime;
  private int numParticlesAlive;

  private bool isTweening;
  private Action onComplete;

  private void Start()
  {
    ps = GetComponent<ParticleSystem>();
  }

  private void Update()
  {
    if (isTweening)
    {
      // Create a buffer to hold the particles.
      m_Particles = new ParticleSystem.Particle[ps.main.maxParticles];

      numParticlesAlive = ps.GetParticles(m_Particles);

      // u is elapsed time capped at duration. The lerp factor is u over duration, so particles reach
      // the target when the tween ends. With duration 5, the callback runs at 5 seconds.
      float u = Mathf.Min(Time.time - startTime, duration);

      for (int i = 0; i < numParticlesAlive; i++)
      {
        // update position by lerping to target position
        m_Particles[i].position = Vector3.Lerp(m_Particles[i].position, target.position, u / duration);
      }

      // Apply the particle changes to the Particle System
      ps.SetParticles(m_Particles, numParticlesAlive);

      // The exact comparison holds because Mathf.Min returns duration itself once time runs out.
      if (u == duration)
      {
        isTweening = false;
        // invoke callback.
        if (onComplete != null)
        {
          onComplete();
        }
      }
    }
  }

  public void Tween(float duration, Transform target, Action onComplete)
  {
    this.target = target;
    this.duration = duration;
    this.onComplete = onComplete;

    Tween();
  }

  public void Tween()
  {
    startTime = Time.time;
    isTweening = true;
  }

  private void OnEnable()
  {
    // Tween only sets the start time and the flag. It can run in OnEnable before Start has fetched
    // ps, and each enable restarts the timing.
    Tween();
  }
}
