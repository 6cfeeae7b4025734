// Stands in for the Unity engine: audio clips and sources (hold their state, play nothing).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip() { }

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}
	}

	public class AudioBehaviour : Behaviour
	{
	}

	// isPlaying is true from Play until Stop (or Pause); clips never run out here.
	public sealed class AudioSource : AudioBehaviour
	{
		private bool m_Playing;

		public AudioClip clip { get; set; }
		public bool isPlaying { get { return m_Playing && clip != null; } }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		public bool playOnAwake { get; set; } = true;

		public void Play() { m_Playing = true; time = 0f; }
		/// <summary>
		/// The delay is ignored and play starts at once, unlike Unity, which waits that many
		/// samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { m_Playing = false; time = 0f; }
		public void Pause() { m_Playing = false; }
		public void UnPause() { if (clip != null) m_Playing = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
