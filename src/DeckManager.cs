/*
 * Deck screen: each enable redraws one eight-card page of the full card table and the current deck
 * from Singleton's tables and saved counts. The page, page number and deck are static, so they
 * outlive the screen. Singleton.Awake fills currDeck from prefs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 덱 화면: 카드 목록 한 페이지와 현재 덱
/// </summary>
public class DeckManager : MonoBehaviour
{
    public static List<int> currDeck = new List<int>();
    public static List<int> _page = new List<int>(); //페이지 순서의 카드 번호
    public static int numPage = 1;

    public GameObject objCursor;
    public Transform trnPage; //페이지 슬롯 "0".."7"
    public Transform trnDeck; //덱 칸

    public void OnEnable()
    {
        LoadCards();
        LoadDecks();
    }

    public void LoadCards()
    {
        _page = new List<int>();
        for (int i = 0; i < Singleton.Instance.dbCards.Count; i++)
            _page.Add(i);

        for (int i = 0; i < trnPage.childCount; i++)
        {
            // Page p, slot i shows card (p-1)*8+i, so page 2, slot 3 shows card 11. Slots past the
            // end of the table are hidden.
            int _index = (numPage - 1) * 8 + i;
            Transform _slot = trnPage.GetChild(i);
            if (_index >= _page.Count)
            {
                O.FF(_slot);
                continue;
            }
            int _num = _page[_index];
            // The border index is attribute plus card/51, so card 60 with attribute 2 uses border
            // 3.
            _slot.GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[(int)Singleton.Instance.dbCards[_num]["attribute"] + _num / 51];
            _slot.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[_num % 51];
            _slot.GetChild(1).GetComponent<UILabel>().text = (string)Singleton.Instance.dbCards[_num]["info"];
            _slot.GetChild(2).GetComponent<UILabel>().text = "x" + Singleton.Instance.savCountCards[_num];
            O.N(_slot);
        }
    }

    public void LoadDecks()
    {
        for (int i = 0; i < trnDeck.childCount; i++)
        {
            Transform _slot = trnDeck.GetChild(i);
            if (i >= currDeck.Count)
            {
                O.FF(_slot);
                continue;
            }
            int _num = currDeck[i];
            int _cost = (int)Singleton.Instance.dbCards[_num]["cost"];
            _slot.name = _num.ToString();
            // Deck borders are 9 plus attribute/3, so attribute 5 gives border 10.
            _slot.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[9 + ((int)Singleton.Instance.dbCards[_num]["attribute"] / 3)];
            _slot.GetChild(1).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[_num % 51];
            // A cost of -1 shows as "?" and -2 as "X".
            _slot.GetChild(2).GetComponent<UILabel>().text = _cost == -1 ? "?" : _cost == -2 ? "X" : _cost.ToString();
            _slot.GetChild(3).GetComponent<UILabel>().text = (string)Singleton.Instance.dbCards[_num]["name"];
            // Both marks are hidden first and then card/51 of 1 or 2 shows the matching one, so
            // cards 0 to 50 show neither.
            O.FF(_slot.GetChild(4).GetChild(0));
            O.FF(_slot.GetChild(4).GetChild(1));
            if (_num / 51 == 1) O.N(_slot.GetChild(4).GetChild(0));
            if (_num / 51 == 2) O.N(_slot.GetChild(4).GetChild(1));
            O.N(_slot);
        }
    }

    public void OnDragDropMove(Vector2 delta)
    {
        // The drag delta is passed through the cursor's own InverseTransformDirection before it is
        // added to localPosition.
        objCursor.transform.localPosition += objCursor.transform.InverseTransformDirection(delta);
    }
}
