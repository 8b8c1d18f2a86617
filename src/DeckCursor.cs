using UnityEngine;

/// <summary>
/// 드래그 중인 카드 커서, 덱 위에 있으면 장착 가능
/// </summary>
public class DeckCursor : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform == Singleton.Instance.mngDeck.trnDeck) ControlDeck.isOnSlot = true;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform == Singleton.Instance.mngDeck.trnDeck) ControlDeck.isOnSlot = false;
    }
}
