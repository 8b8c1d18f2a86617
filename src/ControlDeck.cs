/*
 * Handles deck-building card cells. A press waits one frame, maps the cell to a card number and
 * fills the drag cursor's card and slot views. A release equips that card if the static isOnSlot
 * was set, then saves. Equipping and unequipping move one copy between savCountCards and
 * DeckManager.currDeck and reload both lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlDeck : MonoBehaviour
{
    public static bool isOnSlot;
    private bool isOnCursor;

    private int numCard;

    void OnPress(bool isPress)
    {
        if (isPress)//눌렀을때
        {
            StartCoroutine("SetCard");
        }
        else //뗄때
        {
            StopCoroutine("SetCard");
            O.FF(Singleton.Instance.mngDeck.objCursor);
            if (isOnSlot) EquipCard();
            isOnSlot = false;
            Singleton.Instance.SaveDecksNCards();
        }
    }

    /// <summary>
    /// 덱에 카드를 장착합니다.
    /// </summary>
    public void EquipCard()
    {
        // These guards keep counts non-negative and the deck at 20 cards or fewer. For example, a
        // card with 1 copy left is added once, and a second drop returns early.
        if (Singleton.Instance.savCountCards[numCard] < 1) return; //남은 카드가 없을 시
        if (DeckManager.currDeck.Count >= 20) return; //덱에 20장이 있을 시
        DeckManager.currDeck.Add(numCard);
        Singleton.Instance.savCountCards[numCard]--;
        Singleton.Instance.mngDeck.LoadCards();
        Singleton.Instance.mngDeck.LoadDecks();
    }

    /// <summary>
    /// 덱에서 카드를 장착 해제합니다.
    /// </summary>
    public void UnEquipCard()
    {
        // List.Remove drops only the first matching entry, so each call returns one copy of a
        // duplicated card to the pool.
        DeckManager.currDeck.Remove(numCard);
        Singleton.Instance.savCountCards[numCard]++;
        Singleton.Instance.mngDeck.LoadCards();
        Singleton.Instance.mngDeck.LoadDecks();
    }

    /// <summary>
    /// 클릭으로 장착해제합니다.
    /// </summary>
    public void ClickDeck()
    {
        // ButtonClick.OnClick assigns current before process runs its delegates, so the clicked
        // cell's name is ready here.
        numCard = System.Convert.ToInt32(ButtonClick.current);
        DeckManager.currDeck.Remove(numCard);
        Singleton.Instance.savCountCards[numCard]++;
        Singleton.Instance.mngDeck.LoadCards();
        Singleton.Instance.mngDeck.LoadDecks();
    }

    IEnumerator SetCard()
    {
        // Waiting one frame lets a release in the same frame stop the coroutine before the cursor
        // is filled.
        yield return null;

        // The name is the cell's position on the current page. For example, page 2 with cell "3"
        // reads _page[11].
        numCard = System.Convert.ToInt32(this.gameObject.name);
        //덱과 드래그 중인 카드에 번호 동기화
        numCard = DeckManager._page[(DeckManager.numPage - 1) * 8 + numCard];

        Singleton.Instance.mngDeck.objCursor.transform.position = this.transform.position;

        Transform objCard = Singleton.Instance.mngDeck.objCursor.transform.GetChild(0);
        Transform objSlot = Singleton.Instance.mngDeck.objCursor.transform.GetChild(1);

        //objCard, 드래그 중인 UI
        objCard.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[((int)Singleton.Instance.dbCards[numCard]["attribute"] + numCard / 51)];
        // The border index is attribute plus numCard/51, and the icon is numCard%51. For example,
        // card 55 with attribute 4 uses border 5 and icon 4.
        objCard.GetChild(1).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[numCard % 51];
        objCard.GetChild(2).GetComponent<UILabel>().text = transform.GetChild(1).GetComponent<UILabel>().text;
        // A cost of -1 is labeled "?", -2 is labeled "X", and any other value shows its number.
        if ((int)Singleton.Instance.dbCards[numCard]["cost"] == -1)
            objCard.GetChild(3).GetComponent<UILabel>().text = "?";
        else if ((int)Singleton.Instance.dbCards[numCard]["cost"] == -2)
            objCard.GetChild(3).GetComponent<UILabel>().text = "X";
        else
            objCard.GetChild(3).GetComponent<UILabel>().text = ((int)Singleton.Instance.dbCards[numCard]["cost"]).ToString();
        objCard.GetChild(4).GetComponent<UILabel>().text = (string)Singleton.Instance.dbCards[numCard]["name"];


        //objSLot, 슬롯에 있는 UI
        objSlot.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[9 + ((int)Singleton.Instance.dbCards[numCard]["attribute"] / 3)];
        // The slot border is 9 plus attribute/3 in integer division, so attribute 4 picks border
        // 10.
        objSlot.GetChild(1).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[numCard % 51];
        if ((int)Singleton.Instance.dbCards[numCard]["cost"] == -1)
            objSlot.GetChild(2).GetComponent<UILabel>().text = "?";
        else if ((int)Singleton.Instance.dbCards[numCard]["cost"] == -2)
            objSlot.GetChild(2).GetComponent<UILabel>().text = "X";
        else
            objSlot.GetChild(2).GetComponent<UILabel>().text = ((int)Singleton.Instance.dbCards[numCard]["cost"]).ToString();
        objSlot.GetChild(3).GetComponent<UILabel>().text = (string)Singleton.Instance.dbCards[numCard]["name"];

        // Both children under child 4 are first passed to O.FF. Then numCard/51 of 1 or 2 passes
        // the first or the second to O.N; for example, card 60 gives 1.
        O.FF(objSlot.GetChild(4).GetChild(0));
        O.FF(objSlot.GetChild(4).GetChild(1));
        if (numCard / 51 == 1)
            O.N(objSlot.GetChild(4).GetChild(0));
        if (numCard / 51 == 2)
            O.N(objSlot.GetChild(4).GetChild(1));

        // O.N is called on the cursor only while copies remain, matching EquipCard's count guard.
        if (Singleton.Instance.savCountCards[numCard] > 0)
            O.N(Singleton.Instance.mngDeck.objCursor);

    }

    void OnDrag(Vector2 delta)
    {
        Singleton.Instance.mngDeck.OnDragDropMove(delta * Singleton.Instance.rootUI.pixelSizeAdjustment);
    }
}
