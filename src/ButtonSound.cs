/*
 * Plays the configured SoundManager effects on click, when a press begins, and each time the
 * object becomes enabled.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    public SoundManager.sfx sndClick, sndEnable, sndPress;

    public void OnClick()
    {
        SoundManager.Instance.PlaySoundEffect(sndClick);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
            SoundManager.Instance.PlaySoundEffect(sndPress);
    }

    public void OnEnable()
    {
        SoundManager.Instance.PlaySoundEffect(sndEnable);
    }
}
