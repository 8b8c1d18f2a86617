/*
 * Handles relic cells that can be long-pressed to show their info and then equipped into a slot on
 * release. OnPress starts ShowArtifactInfo, which after 0.15 s fills the static ArtifactCursor
 * fields and the info panel. A vertical drag cancels it first. On release, EquipRelics runs if the
 * static isOnSlot was set, and the press state is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlArtifact : MonoBehaviour
{
    public static bool isOnSlot;
    private bool isOnCursor;

    void OnPress(bool isPress)
    {
        if (isPress)//눌렀을때
        {
            // A cell named "-1" shows no info and cannot be picked up.
            if (gameObject.name != "-1") StartCoroutine("ShowArtifactInfo");
        }
        else//뗄때
        {
            StopCoroutine("ShowArtifactInfo");
            if (isOnSlot) EquipRelics();
            isOnSlot = false;
            isOnCursor = false;
            O.FF(Singleton.Instance.mngAngel.objArtifactInfo);
            O.FF(Singleton.Instance.mngAngel.objCursor);
            // Re-enabled because ShowArtifactInfo turns UIDragScrollView off, which keeps the
            // scroll view still while a relic is dragged.
            GetComponent<UIDragScrollView>().enabled = true;
        }

    }

    /// <summary>
    /// 슬롯에 아티팩트를 장착합니다.
    /// </summary>
    private void EquipRelics()
    {
        if (ArtifactCursor._slot.name == "Unlock") return; //Unlcok이면 장착X
        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.CardSlot2);
        ArtifactCursor._slot.GetComponent<UI2DSprite>().sprite2D = ArtifactCursor._img.sprite2D;

        //장착정보저장
        int _idx = AngelManager.Instance.numAngel * 2 + ArtifactCursor._slot.transform.GetSiblingIndex();
        // The relic that leaves the slot takes its bonus with it.
        switch (Singleton.Instance.savEquipRelic[_idx])
        {
            case 22: Singleton.Instance.cntRelcAtk -= 10f; break;
            case 23: Singleton.Instance.cntRelcDef -= 10f; break;
            case 24: Singleton.Instance.cntRelcHP -= 10f; break;
        }
        // _idx is numAngel*2 plus the slot's sibling index, so angel 1, slot 1 writes entry 3. The
        // old relic's bonus is removed first, so swapping 22 for 23 moves 10 from cntRelcAtk to
        // cntRelcDef, and re-equipping the same relic nets zero.
        Singleton.Instance.savEquipRelic[_idx] = ArtifactCursor._num;

        //아티팩트마다 처리해줘야하는것
        switch (ArtifactCursor._num)
        {
            // These relics add stat bonuses while equipped.
            case 22: Singleton.Instance.cntRelcAtk += 10f; break;//불가사리
            case 23: Singleton.Instance.cntRelcDef += 10f; break;//400만년된 수정
            case 24: Singleton.Instance.cntRelcHP += 10f; break;//5센트
        }
        AngelManager.Instance.LoadAngels();
        AngelManager.Instance.LoadRelics();
    }

    /// <summary>
    /// 아티팩트 정보를 보여줍니다.
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowArtifactInfo()
    {
        // The delay lets a quick tap or a cancelling drag stop the coroutine before anything is
        // shown.
        yield return new WaitForSeconds(0.15f);

        // The cell name is its index into imgRelics and dbRelics. Convert.ToInt32 throws on a
        // non-numeric name.
        int _num = System.Convert.ToInt32(this.gameObject.name);

        ArtifactCursor._img = this.GetComponent<UI2DSprite>();
        ArtifactCursor._num = _num;
        isOnCursor = true;
        AngelManager.Instance.imgArtifact.sprite2D = Singleton.Instance.imgRelics[_num];
        AngelManager.Instance.txtArtifactInfo.text = (string)Singleton.Instance.dbRelics[_num]["info"];
        AngelManager.Instance.txtArtifactName.text = (string)Singleton.Instance.dbRelics[_num]["name"];

        O.N(Singleton.Instance.mngAngel.objArtifactInfo);
        Singleton.Instance.mngAngel.objCursor.transform.position = this.transform.position;
        if(!this.transform.GetChild(0).gameObject.activeInHierarchy)
            O.N(Singleton.Instance.mngAngel.objCursor);

        this.GetComponent<UIDragScrollView>().enabled = false;
    }

    private void ChangeCell()
    {
        //한 Scroll View의 셀 갯수만큼 셀 반복 생성
        for (int i = 0; i < transform.childCount; i++)
        {
            O.FF(this.gameObject);
            CreateNewCell();
        }
    }

    void OnDrag(Vector2 delta)
    {
        // Squaring compares vertical movement magnitude, so more than 10 units per event cancels
        // the pending info. For example, delta.y -12 gives 144.
        if (Mathf.Pow(delta.y, 2) > 100f)
        {
            StopCoroutine("ShowArtifactInfo");
        }
        // The cursor follows the drag only once ShowArtifactInfo has completed and set isOnCursor.
        if(isOnCursor) Singleton.Instance.mngAngel.OnDragDropMove(delta * Singleton.Instance.rootUI.pixelSizeAdjustment);
    }

    private void CreateNewCell()
    {
        transform.localPosition = new Vector2(0, -480f);
        O.N(this.gameObject);
    }
}
