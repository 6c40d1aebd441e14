using UnityEngine;

/// <summary>
/// The game's sound: one-shots on the primary source, and a secondary source that the comics mute.
/// </summary>
public class AudioPlayer : MonoBehaviour {
	public AudioSource primarySource;
	public AudioSource secondarySource;
	
	private static AudioPlayer instance;
	
	/// <summary>
	/// The one AudioPlayer, made with its two sources on first use.
	/// </summary>
	public static AudioPlayer GetInstance() {
		if(instance == null) {
			GameObject go = new GameObject("AudioPlayer");
			instance = (AudioPlayer)go.AddComponent(typeof(AudioPlayer));
			instance.primarySource = (AudioSource)go.AddComponent(typeof(AudioSource));
			instance.secondarySource = (AudioSource)go.AddComponent(typeof(AudioSource));
		}
		return instance;
	}
	
	public void PlaySingle(AudioClip clip, float volume) {
		primarySource.PlayOneShot(clip, volume);
	}
	
	public void MuteSecondary() {
		secondarySource.mute = true;
	}
	
	public void UnmuteSecondary() {
		secondarySource.mute = false;
	}
	
	public void StopAll() {
		primarySource.Stop();
		secondarySource.Stop();
	}
}
