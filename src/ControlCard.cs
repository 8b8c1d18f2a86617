/*
 * Turns a hand card into a drag. On press the card writes itself into CardCursor's statics, copies
 * its visuals onto the cursor and the info card, and hides its own sprite and children. On release
 * it restores them and asks the cursor to play the card if objCanUse is active. Dragging moves the
 * cursor by the scaled pointer delta.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControlCard : MonoBehaviour
{
    public Transform trnCursor, trnInfo;

    public void OnEnable()
    {
        // Restores the sprite and the five children a press hides, so the card looks whole
        // whenever it is enabled again.
        GetComponent<UI2DSprite>().enabled = true;
        O.N(transform.GetChild(0).gameObject); O.N(transform.GetChild(1).gameObject); O.N(transform.GetChild(2).gameObject); O.N(transform.GetChild(3).gameObject); O.N(transform.GetChild(4).gameObject);
        O.FF(trnCursor);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed) //눌렀을때
        {
            // These must be assigned before O.N(trnCursor), because CardCursor.OnEnable reads
            // currCard.listSkill.
            CardCursor.trnCurrCard = transform;
            CardCursor.currCard = GetComponent<StateCard>();

            SetCursorNInfo();
            GetComponent<UI2DSprite>().enabled = false;
            O.FF(transform.GetChild(0).gameObject); O.FF(transform.GetChild(1).gameObject); O.FF(transform.GetChild(2).gameObject); O.FF(transform.GetChild(3).gameObject); O.FF(transform.GetChild(4).gameObject);
            O.N(trnCursor);
        }
        else //뗄때
        {
            GetComponent<UI2DSprite>().enabled = true;
            O.N(transform.GetChild(0).gameObject); O.N(transform.GetChild(1).gameObject); O.N(transform.GetChild(2).gameObject); O.N(transform.GetChild(3).gameObject); O.N(transform.GetChild(4).gameObject);
            
            //사용할 수 있는 상황에서 뗀 경우
            if (trnCursor.GetComponent<CardCursor>().objCanUse.activeInHierarchy) trnCursor.GetComponent<CardCursor>().UseCard();
            
            // UseCard re-checks the cost, blue-card and turn-limit rules, so a release over a
            // valid target can still leave the card unplayed.
            O.FF(trnCursor);
        }
    }

    /// <summary>
    /// The cursor and the info card both take the frame sprite, child 0's icon, and the text and
    /// effect color of labels 1 to 3. They also take whether child 4's sprite is enabled, which
    /// CardCursor uses for burn handling.
    /// </summary>
    void SetCursorNInfo()
    {
        //커서 모양 바꾸기
        trnCursor.GetComponent<UI2DSprite>().sprite2D = GetComponent<UI2DSprite>().sprite2D;
        trnCursor.GetChild(0).GetComponent<UI2DSprite>().sprite2D = transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D;
        trnCursor.GetChild(1).GetComponent<UILabel>().text = transform.GetChild(1).GetComponent<UILabel>().text;
        trnCursor.GetChild(2).GetComponent<UILabel>().text = transform.GetChild(2).GetComponent<UILabel>().text;
        trnCursor.GetChild(3).GetComponent<UILabel>().text = transform.GetChild(3).GetComponent<UILabel>().text;
        trnCursor.GetChild(1).GetComponent<UILabel>().effectColor = transform.GetChild(1).GetComponent<UILabel>().effectColor;
        trnCursor.GetChild(2).GetComponent<UILabel>().effectColor = transform.GetChild(2).GetComponent<UILabel>().effectColor;
        trnCursor.GetChild(3).GetComponent<UILabel>().effectColor = transform.GetChild(3).GetComponent<UILabel>().effectColor;

        trnCursor.GetChild(4).GetComponent<UI2DSprite>().enabled = transform.GetChild(4).GetComponent<UI2DSprite>().enabled;
        // Starting the cursor at the card keeps later drag deltas relative to where the press
        // began.
        trnCursor.position = transform.position;

        //INFO CARD
        trnInfo.GetComponent<UI2DSprite>().sprite2D = GetComponent<UI2DSprite>().sprite2D;
        trnInfo.GetChild(0).GetComponent<UI2DSprite>().sprite2D = transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D;
        trnInfo.GetChild(1).GetComponent<UILabel>().text = transform.GetChild(1).GetComponent<UILabel>().text;
        trnInfo.GetChild(2).GetComponent<UILabel>().text = transform.GetChild(2).GetComponent<UILabel>().text;
        trnInfo.GetChild(3).GetComponent<UILabel>().text = transform.GetChild(3).GetComponent<UILabel>().text;
        trnInfo.GetChild(1).GetComponent<UILabel>().effectColor = transform.GetChild(1).GetComponent<UILabel>().effectColor;
        trnInfo.GetChild(2).GetComponent<UILabel>().effectColor = transform.GetChild(2).GetComponent<UILabel>().effectColor;
        trnInfo.GetChild(3).GetComponent<UILabel>().effectColor = transform.GetChild(3).GetComponent<UILabel>().effectColor;

        trnInfo.GetChild(4).GetComponent<UI2DSprite>().enabled = transform.GetChild(4).GetComponent<UI2DSprite>().enabled;
    }

    void OnDrag(Vector2 delta)
    {
        // pixelSizeAdjustment converts screen-pixel deltas to NGUI root units, so the cursor
        // tracks the pointer at any resolution.
        OnDragDropMove(delta * Singleton.Instance.rootUI.pixelSizeAdjustment);
    }

    void OnDragDropMove(Vector2 delta)
    {
        trnCursor.transform.localPosition += trnCursor.transform.InverseTransformDirection(delta);
    }
}
