/*
 * Trigger callbacks record which child of AngelManager's slot container the dragged artifact
 * cursor touches, and set ControlArtifact.isOnSlot while overlapping.
 */
using UnityEngine;

/// <summary>
/// 드래그 중인 유물 커서, 슬롯 위에 있으면 장착 가능
/// </summary>
public class ArtifactCursor : MonoBehaviour
{
    public static GameObject _slot;
    public static UI2DSprite _img;
    public static int _num;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.parent != AngelManager.Instance.trnSlots) return;
        _slot = collision.gameObject;
        ControlArtifact.isOnSlot = true;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving a slot clears only the flag; _slot keeps the last entered slot.
        if (collision.transform.parent == AngelManager.Instance.trnSlots) ControlArtifact.isOnSlot = false;
    }
}
