/*
 * Keeps the hero's battle state and moves cards between the draw pile, the hand slots under
 * trnCards and the used pile. Reset starts a battle with full health, no armor or buffs and a
 * shuffled copy of the deck. StartTurn refills hidden hand slots from the draw pile and reshuffles
 * the used pile into it when it runs out. ThrowCards moves every shown hand card to the used pile
 * at turn end. Health, cost and per-turn counters are static and read by other scripts, while the
 * piles and armor sit on the instance that Awake stores in character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 주인공의 전투 상태: 체력, 코스트, 덱, 손패
/// </summary>
public class StateCharacter : MonoBehaviour
{
    public static StateCharacter character;

    public static int currHP;
    public static int maxHp;
    public static int currCost;
    public static bool cantUseBlue; //10턴 이후 파란카드 사용 불가
    public static int cntUseCardCurrTurn; //이번 턴 사용한 카드 수
    public static int cntCardLimit; //한 턴 카드 사용 제한
    public static bool isViewSort; //덱 보기 정렬
    public static bool isburnDmg;

    public List<int> currCard = new List<int>(); //뽑을 카드
    public List<int> usedCard = new List<int>(); //사용한 카드
    public Transform trnCards; //손패 슬롯
    public Transform trnFrize; //카드 선택 중 손패 잠금
    public int dmgBurn;
    public bool isPiercDamage;
    public int currArmor;
    public List<int> listBuff = new List<int>();
    public List<int> listBuffcnt = new List<int>();

    public UILabel txtHP, txtCost, txtCurrCount, txtUsedCount;

    [Header("Stat")]
    public int numHP = 70;
    public int numCost = 3; //턴마다 코스트
    public int numDraw = 5; //턴마다 뽑는 카드
    public int numCardLimit = 5; //턴마다 사용 제한

    private int cntTurn;

    private void Awake()
    {
        character = this;
    }

    /// <summary>
    /// 전투 시작: 체력, 방어, 버프, 덱 초기화
    /// </summary>
    public IEnumerator Reset()
    {
        // The relic health bonus is added on top, so numHP 70 with a bonus of 5 gives a maxHp of
        // 75.
        maxHp = numHP + (int)Singleton.Instance.cntRelcHP;
        currHP = maxHp;
        currArmor = 0;
        listBuff.Clear();
        listBuffcnt.Clear();
        cntTurn = 0;
        cntCardLimit = numCardLimit;
        // Shuffle works on a copy, so drawing never removes numbers from DeckManager.currDeck.
        currCard = Shuffle(DeckManager.currDeck);
        usedCard = new List<int>();
        for (int i = 0; i < trnCards.childCount; i++)
            O.FF(trnCards.GetChild(i));
        SetHP();
        SetCost();
        SetCardCount();
        yield break;
    }

    private static List<int> Shuffle(List<int> cards)
    {
        // Each pass takes a random remaining card and removes it, so every card appears exactly
        // once in the result; an empty list gives an empty result.
        List<int> _limit = new List<int>(cards);
        List<int> _set = new List<int>();
        while (_limit.Count > 0)
        {
            int _rand = Random.Range(0, _limit.Count);
            _set.Add(_limit[_rand]);
            _limit.RemoveAt(_rand);
        }
        return _set;
    }

    public void StartTurn()
    {
        cntTurn++;
        cantUseBlue = cntTurn > 10;
        cntUseCardCurrTurn = 0;
        currCost = numCost;

        int _draw = numDraw;
        // Draws the smallest of numDraw, the number of hidden slots and the cards left in both
        // piles; slots that already show a card are skipped.
        for (int i = 0; i < trnCards.childCount && _draw > 0; i++)
        {
            if (trnCards.GetChild(i).gameObject.activeSelf) continue;
            if (currCard.Count == 0) //뽑을 카드가 없으면 사용한 카드를 섞음
            {
                currCard = Shuffle(usedCard);
                usedCard.Clear();
            }
            // When both piles are empty, the hand stays short.
            if (currCard.Count == 0) break;
            trnCards.GetChild(i).GetComponent<StateCard>().SetCard(currCard[0]);
            currCard.RemoveAt(0);
            O.N(trnCards.GetChild(i));
            _draw--;
        }
        SetHP();
        SetCost();
        SetCardCount();
        SortCard();
    }

    /// <summary>
    /// 턴 종료: 손패를 모두 사용한 카드로
    /// </summary>
    public IEnumerator ThrowCards()
    {
        for (int i = 0; i < trnCards.childCount; i++)
        {
            if (!trnCards.GetChild(i).gameObject.activeSelf) continue;
            StateCard _stateCard = trnCards.GetChild(i).GetComponent<StateCard>();
            // Burn cards get 200 added back, so SetCard restores isBurn when the card is drawn
            // again.
            usedCard.Add(_stateCard.isBurn ? _stateCard.numCard + 200 : _stateCard.numCard);
            O.FF(trnCards.GetChild(i));
        }
        SetCardCount();
        yield break;
    }

    public void Damaged(int dmg)
    {
        // Armor absorbs damage first unless isPiercDamage is set: 8 damage against 5 armor leaves
        // 0 armor and takes 3 HP.
        if (!isPiercDamage) //방어도가 먼저 막음
        {
            if (currArmor >= dmg)
            {
                currArmor -= dmg;
                dmg = 0;
            }
            else
            {
                dmg -= currArmor;
                currArmor = 0;
            }
        }
        // The pierce and burn flags last for one hit and are cleared on every call.
        isPiercDamage = false;
        isburnDmg = false;
        // currHP may drop below zero; StateMonster checks for this and starts Dead.
        currHP -= dmg;
        SetHP();
    }

    public IEnumerator Dead()
    {
        O.N(Singleton.Instance.mngBattle.objDeadUI);
        yield break;
    }

    public void SetHP()
    {
        txtHP.text = currHP + "/" + maxHp;
    }

    public void SetCost()
    {
        txtCost.text = currCost.ToString();
    }

    public void SetCardCount()
    {
        txtCurrCount.text = currCard.Count.ToString();
        txtUsedCount.text = usedCard.Count.ToString();
    }

    /// <summary>
    /// 보이는 손패를 가운데 기준으로 나란히 놓습니다.
    /// </summary>
    public void SortCard()
    {
        List<Transform> _cards = new List<Transform>();
        for (int i = 0; i < trnCards.childCount; i++)
            if (trnCards.GetChild(i).gameObject.activeSelf) _cards.Add(trnCards.GetChild(i));
        // Shown cards are spaced 150 units apart around x 0, so three cards sit at -150, 0 and
        // 150.
        for (int i = 0; i < _cards.Count; i++)
            _cards[i].localPosition = new Vector3((i - (_cards.Count - 1) / 2f) * 150f, 0);
    }

    public void CheckUseCard(int num)
    {
        usedCard.Add(num);
        cntUseCardCurrTurn++;
        SetCardCount();
    }

    /// <summary>
    /// 카드의 스킬을 차례로 대상에게 적용합니다.
    /// </summary>
    public void UseCard2(StateCard card)
    {
        // Each skill picks its own targets: all active monsters by default, only the cursor target
        // for single, one random active monster for random, and none for character.
        foreach (StateCard.Data _skill in card.listSkill)
        {
            List<StateMonster> _targets = new List<StateMonster>();
            Transform _monsters = Singleton.Instance.mngBattle.trnMonsters;
            for (int i = 0; i < _monsters.childCount; i++)
                if (_monsters.GetChild(i).gameObject.activeInHierarchy) _targets.Add(_monsters.GetChild(i).GetComponent<StateMonster>());
            switch (_skill.typeSub)
            {
                case "single": _targets = new List<StateMonster> { CardCursor.target }; break;
                case "random": _targets = new List<StateMonster> { _targets[Random.Range(0, _targets.Count)] }; break;
                case "character": _targets.Clear(); break;
            }

            // figure must hold a number string, because int.Parse throws on anything else,
            // including an empty value.
            int _figure = int.Parse(_skill.figure);
            switch (_skill.type)
            {
                case "Atk":
                    foreach (StateMonster _target in _targets)
                        _target.Damaged(_figure + (int)Singleton.Instance.cntRelcAtk);
                    break;
                case "Def":
                    // Def ignores the targets and adds to the hero's own armor, plus the relic
                    // defense bonus.
                    currArmor += _figure + (int)Singleton.Instance.cntRelcDef;
                    break;
            }
        }
    }
}
