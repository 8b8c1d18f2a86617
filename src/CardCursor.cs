/*
 * Drives the drag cursor for a battle card. ControlCard fills the static trnCurrCard and currCard,
 * and OnEnable then places lock-on markers based on the card's first skill. The 2D trigger
 * callbacks track whether the cursor is over the hand or over a valid character or monster, and
 * color the markers to match. UseCard applies the play when the press is released. Because target
 * and cntburn are static, one value is shared by every instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CardCursor : MonoBehaviour
{
    public GameObject infoCard;

    public static Transform trnCurrCard; //드래곤 드롭 중인 카드
    public static StateCard currCard; //드래그 드롭 중인 카드 state스크립트
    public GameObject objCanUse; //카드를 사용할 수 있다는 이펙트
    public static StateMonster target; //선택한 몬스터
    public GameObject objArrow1, objArrow2;
    public Transform trnLockOn;

    public static float cntburn; //화상 데미지 계수

    public System.Collections.IEnumerator asdf;

    public void OnDisable()
    {
        O.FF(objCanUse);
        O.FF(infoCard);

        O.FF(objArrow1);
        O.FF(objArrow2);
        ResetLockOnColor();
        for (int i = 0; i < trnLockOn.childCount; i++)
            O.FF(trnLockOn.GetChild(i));
    }

    /// <summary>
    /// White is the neutral marker color. Hovering a valid target turns a marker green or red.
    /// </summary>
    private void ResetLockOnColor()
    {
        for (int i = 0; i < trnLockOn.childCount; i++)
            trnLockOn.GetChild(i).GetComponent<UI2DSprite>().color = Color.white;
    }

    /// <summary>
    /// typeSub decides the markers. "character" uses marker 0 at the character. "all", "single" and
    /// "random" use marker i for each monster child i active in the hierarchy, so marker indices
    /// line up with monster sibling indices.
    /// </summary>
    public void OnEnable()
    {
        //unable인 애들은 초기화 시키며 움직이는 이펙트 필요 없으므로 ifEnable로 하면 안됨

        switch (currCard.listSkill[0].typeSub)
        {
            case "character":
                O.N(objArrow2);
                O.N(trnLockOn.GetChild(0));
                trnLockOn.GetChild(0).position = StateCharacter.character.transform.GetChild(0).position;
                break;
            case "all":
            case "single":
            case "random":
                for (int i = 0; i < Singleton.Instance.mngBattle.trnMonsters.childCount; i++)
                    if (Singleton.Instance.mngBattle.trnMonsters.GetChild(i).gameObject.activeInHierarchy)
                    {
                        O.N(trnLockOn.GetChild(i));
                        trnLockOn.GetChild(i).position = Singleton.Instance.mngBattle.trnMonsters.GetChild(i).GetChild(0).position;
                    }
                O.N(objArrow1);
                break;
        }
        // Child 4's sprite being enabled is the same flag UseCard checks for burn damage.
        if (transform.GetChild(4).GetComponent<UI2DSprite>().enabled)
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Fire1);
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name == "Hand")
        {
            if (currCard.typeUse == StateCard.UseTarget.Character) O.FF(objCanUse);
            O.N(infoCard);
            ResetLockOnColor();
        }

        //타겟 및 캐릭터 지정
        switch (currCard.typeUse)
        {
            case StateCard.UseTarget.Character:
                if (collision.tag == "Character")
                {
                    O.N(objCanUse);
                    trnLockOn.GetChild(0).GetComponent<UI2DSprite>().color = Color.green;
                }
                break;
            case StateCard.UseTarget.Monster:
                if (collision.tag == "Monster")
                {
                    // target becomes the monster collider the cursor stayed on last. Its sibling
                    // index picks the matching marker placed in OnEnable.
                    target = collision.GetComponent<StateMonster>();
                    trnLockOn.GetChild(target.transform.GetSiblingIndex()).GetComponent<UI2DSprite>().color = Color.red;
                    O.N(objCanUse);
                }
                break;
        }
    }

    //오브젝트가 트리거 밖으로 나갈 때 실행
    public void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving the hand with a character-targeted card paints every marker red and calls O.N on
        // objCanUse. Exiting a matching character or monster collider calls O.FF on it and
        // restores white.
        if (collision.name == "Hand")
        {
            if (currCard.typeUse == StateCard.UseTarget.Character)
            {
                O.N(objCanUse);
                for (int i = 0; i < trnLockOn.childCount; i++)
                    trnLockOn.GetChild(i).GetComponent<UI2DSprite>().color = Color.red;
            }
            O.FF(infoCard);
        }

        switch (currCard.typeUse)
        {
            case StateCard.UseTarget.Character:
                if (collision.tag == "Character")
                {
                    O.FF(objCanUse);
                    ResetLockOnColor();
                }
                break;
            case StateCard.UseTarget.Monster:
                if (collision.tag == "Monster")
                {
                    O.FF(objCanUse);
                    ResetLockOnColor();
                }
                break;
        }
    }

    /// <summary>
    /// Checks run in this order: cost -2, cost above currCost, the cantUseBlue attribute rule, the
    /// per-turn limit, and finally objCanUse being active in the hierarchy. Any failure returns
    /// with nothing spent.
    /// </summary>
    public void UseCard()
    {
        //만약 카드가 Th cost-2이면 리턴
        if (currCard.costCard == -2) return;

        //만약 카드가 TH불가능한데 cost가 맞지않으면 리턴
        if (currCard.costCard > StateCharacter.currCost) return;

        //만약 10턴 이후에 파란카드(불가능)면 리턴
        if (StateCharacter.cantUseBlue && (int)Singleton.Instance.dbCards[currCard.numCard]["attribute"] / 3 == 2) return;

        //one turn에 카드 사용횟수 제한 조건문
        if (StateCharacter.cntUseCardCurrTurn >= StateCharacter.cntCardLimit) return;

        if (objCanUse.activeInHierarchy)
        {
            if (transform.GetChild(4).GetComponent<UI2DSprite>().enabled)
            {
                // Burn damage is dmgBurn times cntburn, truncated to int, and is taken before
                // dmgBurn grows. For example, dmgBurn 3 and cntburn 1.5 deal 4 damage, then
                // dmgBurn becomes 4.
                StateCharacter.character.isPiercDamage = true;
                StateCharacter.isburnDmg = true;
                StateCharacter.character.Damaged((int)(StateCharacter.character.dmgBurn * cntburn));
                StateCharacter.character.dmgBurn++;
            }
            StateCharacter.character.UseCard2(currCard);
        }
        else return; //우클릭시 진행 한번더하기 방지

        // A cost of -1 sets currCost to 0. Otherwise the cost is subtracted, so currCost 5 and
        // cost 2 leave 3.
        if (currCard.costCard == -1)
            StateCharacter.currCost = 0;
        else
            StateCharacter.currCost -= currCard.costCard;

        O.N(EffectManager.Instance.eftCost);

        // The throw effect copies the frame, the icon and three labels from this cursor, which
        // ControlCard filled from the pressed card.
        EffectManager.Instance.eftThrow.GetComponent<UI2DSprite>().sprite2D = GetComponent<UI2DSprite>().sprite2D;
        EffectManager.Instance.eftThrow.GetChild(0).GetComponent<UI2DSprite>().sprite2D = transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D;
        EffectManager.Instance.eftThrow.GetChild(1).GetComponent<UILabel>().text = transform.GetChild(1).GetComponent<UILabel>().text;
        EffectManager.Instance.eftThrow.GetChild(2).GetComponent<UILabel>().text = transform.GetChild(2).GetComponent<UILabel>().text;
        EffectManager.Instance.eftThrow.GetChild(3).GetComponent<UILabel>().text = transform.GetChild(3).GetComponent<UILabel>().text;

        O.FF(trnCurrCard);

        EffectManager.Instance.ThrowCard();
        StateCharacter.character.SetCost();
        StateCharacter.character.CheckUseCard(currCard.numCard); //a로시작하는 카드 확인(이동카드 방지)
        StateCharacter.character.SortCard(); //카드 정렬
    }
}
