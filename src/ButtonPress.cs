/*
 * Swaps a UI2DSprite to imgAfter while pressed and back to the sprite captured in Start on
 * release. With no imgAfter it tints gray instead and resets to white, not to any earlier color.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour
{
    private Sprite imgBefore;
    public Sprite imgAfter;

    public void Start()
    {
        imgBefore = GetComponent<UI2DSprite>().sprite2D;
    }

    public void OnPress(bool isPress)
    {
        if (isPress)//눌렸을때
        {
            if (imgAfter != null)
                GetComponent<UI2DSprite>().sprite2D = imgAfter;
            else
                GetComponent<UI2DSprite>().color = Color.gray;
        }
        else
        {
            if (imgAfter != null)
                GetComponent<UI2DSprite>().sprite2D = imgBefore;
            else
                GetComponent<UI2DSprite>().color = Color.white;
        }
    }
}
