// Stand-in for Unity's audio: nothing is heard. Clips are named placeholders; a source keeps its
// clip, volume and whether it plays, and remembers the last clip it was given to play once.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot { get; private set; }
		public float lastOneShotVolume { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			lastOneShot = clip;
			lastOneShotVolume = volumeScale;
		}
	}
}
