using UnityEngine;

/// <summary>
/// Plays a clip through one of the AudioSources on this object. Index picks from clips unless a
/// clip is passed in.
/// </summary>
public class SoundEffects : MonoBehaviour {

	public AudioClip[] clips;
	private AudioSource[] audios;

	// Use this for initialization
	void Start () {
		audios = GetComponents<AudioSource> ();
	}

	/// <summary>
	/// IndexAudio picks the AudioSource. Skills uses index 2, so this object needs at least three
	/// of them.
	/// </summary>
	public void PlaySound(int Index,int IndexAudio = 0,AudioClip clip = null){
		if (clip == null)
			audios [IndexAudio].clip = clips [Index];
		else
			audios [IndexAudio].clip = clip;
		
		audios [IndexAudio].Play ();
	}

}
