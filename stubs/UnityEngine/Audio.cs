// Stand-in for the engine's audio (UnityEngine): AudioSource and AudioClip keep their state and play nothing.
namespace UnityEngine {
	public class AudioClip : Object {
		/// <summary>A silent placeholder clip with that name.</summary>
		public static AudioClip Create(string name) { return new AudioClip { name = name }; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, mute;
		public void Play() { }
		public void Stop() { }
	}
}
