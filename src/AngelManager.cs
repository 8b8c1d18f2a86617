/*
 * Relic screen: every time it is enabled it shows the saved relic stat totals and fills the slot
 * images of the angel being viewed from Singleton's equipped-relic list. Drag deltas move the
 * cursor.
 */
using UnityEngine;

/// <summary>
/// 천사(유물) 화면: 유물 능력치와 천사의 유물 슬롯
/// </summary>
public class AngelManager : MonoBehaviour
{
    private static AngelManager _instance = null;

    public static AngelManager Instance
    {
        get
        {
            if (null == _instance)
                _instance = FindObjectOfType(typeof(AngelManager)) as AngelManager;
            return _instance;
        }
    }

    public int numAngel; //보고 있는 천사
    public UI2DSprite imgArtifact;
    public UILabel txtArtifactInfo, txtArtifactName;
    public GameObject objArtifactInfo, objCursor;
    public Transform trnSlots; //천사의 유물 슬롯 2개
    public UILabel txtRelcAtk, txtRelcDef, txtRelcHP;

    private void Awake()
    {
        _instance = this;
    }

    public void OnEnable()
    {
        LoadAngels();
        LoadRelics();
    }

    public void LoadAngels()
    {
        txtRelcAtk.text = Singleton.Instance.cntRelcAtk.ToString();
        txtRelcDef.text = Singleton.Instance.cntRelcDef.ToString();
        txtRelcHP.text = Singleton.Instance.cntRelcHP.ToString();
    }

    public void LoadRelics()
    {
        for (int i = 0; i < trnSlots.childCount; i++)
        {
            // Slot i of angel n reads savEquipRelic[n*2+i], so angel 3 slot 1 reads index 7. A
            // negative entry clears the sprite.
            int _num = Singleton.Instance.savEquipRelic[numAngel * 2 + i];
            trnSlots.GetChild(i).GetComponent<UI2DSprite>().sprite2D = _num < 0 ? null : Singleton.Instance.imgRelics[_num];
        }
    }

    public void OnDragDropMove(Vector2 delta)
    {
        objCursor.transform.localPosition += objCursor.transform.InverseTransformDirection(delta);
    }
}
