/*
 * Plays enemy sounds through one AudioSource, so each new clip stops the previous one. Punch
 * sounds play only when nothing else is playing.
 */
using UnityEngine;

public class EnemySounds : MonoBehaviour {
	public AudioClip[] Punchs;
	public AudioClip[] acs;
	public int[] Kills;
	public int[] _3DSound;
	public AudioClip Dead;
	AudioSource Audio;

	void Start () {
		Audio = GetComponent<AudioSource> ();
	}

	public void PlayAudioPunch() {
		if (!Audio.isPlaying) {
			PlayAudio(Punchs[Random.Range(0, Punchs.Length)], 0, false);
		}
	}

	public void PlayAudiokill(int kill) {
		// Kills, acs and _3DSound are parallel arrays. With duplicate kill values, every match
		// plays, so only the last one is heard.
		for (int i=0; i<Kills.Length; i++) {
			if (Kills[i] == kill) {
				PlayAudio(acs[i], _3DSound[i], false);
			}
		}
	}

	public void PlayAudioDead() {
		if (Dead != null) {
			PlayAudio(Dead, 0, false);
		}
	}

	void PlayAudio(AudioClip clip, int _3dSound, bool loop) {
		Audio.Stop ();
		Audio.clip = clip;
		Audio.loop = loop;
		// The int is used as the 2D-to-3D blend, so 0 is fully 2D and 1 is fully 3D.
		Audio.spatialBlend = _3dSound;
		Audio.Play ();
	}
}
