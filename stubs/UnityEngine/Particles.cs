// Stands in for the Unity engine: particle systems (hold their play state, emit nothing).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private bool m_Playing;
		private bool m_Paused;

		public bool isPlaying { get { return m_Playing; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused; } }
		public bool isEmitting { get { return m_Playing; } }
		public float duration { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float startRotation { get; set; }
		public float gravityModifier { get; set; }
		public int maxParticles { get; set; } = 1000;
		/// <summary>
		/// particleCount is always 0 and Clear does nothing, since nothing is emitted; Unity counts
		/// and removes live particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			m_Playing = true;
			m_Paused = false;
			if (withChildren) foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) if (ps != this) { ps.m_Playing = true; ps.m_Paused = false; }
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			m_Playing = false;
			m_Paused = false;
			time = 0f;
			if (withChildren) foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) if (ps != this) { ps.m_Playing = false; ps.m_Paused = false; ps.time = 0f; }
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			if (m_Playing) { m_Playing = false; m_Paused = true; }
			if (withChildren) foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) if (ps != this && ps.m_Playing) { ps.m_Playing = false; ps.m_Paused = true; }
		}
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { time = t; }
		public bool IsAlive() { return m_Playing; }
		public bool IsAlive(bool withChildren) { return m_Playing; }
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}
}
