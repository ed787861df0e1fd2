/*
 * Plays clips from acs on one of this object's AudioSource components, chosen by slot.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    //All Sound
    public AudioClip[] acs;

    AudioSource[] audios;

    public bool IsLoop;

    public int index;

    void Start()
    {
        audios = GetComponents<AudioSource>();
    }

    /// <summary>
    /// Index picks the clip and index picks the source: PlaySound(3, true, 1) loops clip 3 on the
    /// second source. Out-of-range values throw and are swallowed, so nothing plays.
    /// </summary>
    public void PlaySound(int Index, bool loop = false, int index = 0)
    {
        try
        {
            IsLoop = loop;
            this.index = index;
            audios[index].clip = acs[Index];
            audios[index].loop = loop;
            audios[index].Play();
        }
        catch
        {

        }
    }

    public void CloseSound(int index = 0)
    {
        audios[index].Stop();
    }
}
