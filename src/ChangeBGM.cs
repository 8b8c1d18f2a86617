/*
 * Switches the background music to listBGM whenever this object becomes enabled.
 */
using UnityEngine;

public class ChangeBGM : MonoBehaviour
{
    public SoundManager.bgm listBGM;

    public void OnEnable()
    {
        SoundManager.Instance.ChangePlayBackGroundMusic(listBGM);
    }
}
