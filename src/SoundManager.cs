/*
 * Plays sound effects and background music on two audio sources by using an enum value as an index
 * into the matching clip array, and is reached through one static instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance = null;

    public static SoundManager Instance
    {
        get
        {
            if (null == _instance)
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            return _instance;
        }
    }

    public enum sfx { CardSlot2, Fire1, Attack2, Attack3, Transition1, Transition3, Text1 }
    public enum bgm { Combat1, Combat2, Story2 }

    public AudioSource sndSFX, sndBGM;
    public AudioClip[] clipSFX; //sfx 순서
    public AudioClip[] clipBGM; //bgm 순서

    private void Awake()
    {
        _instance = this;
    }

    public void PlaySoundEffect(sfx snd)
    {
        // The clip array must list clips in sfx order, so Attack2 plays element 2.
        sndSFX.PlayOneShot(clipSFX[(int)snd]);
    }

    public void ChangePlayBackGroundMusic(bgm snd)
    {
        sndBGM.clip = clipBGM[(int)snd];
        sndBGM.Play();
    }
}
