/*
 * Holds one monster's battle stats and takes its turn. Monster turns form a chain: StartTurn
 * attacks the hero or gains armor, and half a second later starts the next active sibling; the
 * last monster calls the battle manager's EndTurn. Damage that drops health to zero fades the
 * monster out, calls O.FF on it and records rewards. OnDisable empties every list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 몬스터 한 마리의 전투 상태와 턴
/// </summary>
public class StateMonster : MonoBehaviour
{
    public int maxHP;
    public int currHP;
    public int baseAtk;
    public int baseDef;
    public int currArmor;

    public List<int> listFixBuff = new List<int>();
    public List<int> listFixBuffcnt = new List<int>();
    public List<int> listPattern = new List<int>(); //랜덤 패턴
    public List<int> listFixPattern = new List<int>(); //고정 패턴, 순서대로 먼저
    public List<int> listBuff = new List<int>();
    public List<int> listBuffcnt = new List<int>();
    public int nowPattern; //0 공격, 그 외 방어

    private int cntPattern;

    public void OnEnable()
    {
        StartCoroutine(SetMonster());
    }

    IEnumerator SetMonster()
    {
        // LoadMonsters가 켠 직후에 능력치를 넣으므로 한 프레임 기다림
        yield return null;
        currHP = maxHP;
        currArmor = 0;
        cntPattern = 0;
        for (int i = 0; i < listFixBuff.Count; i++)
            StartCoroutine(AddBuff(listFixBuff[i], listFixBuffcnt[i]));
        SetPattern();
    }

    public void OnDisable()
    {
        listFixBuff.Clear();
        listFixBuffcnt.Clear();
        listPattern.Clear();
        listFixPattern.Clear();
        listBuff.Clear();
        listBuffcnt.Clear();
    }

    private void SetPattern()
    {
        // Fixed patterns run first, in order, then random picks follow. With a fixed list of [0,
        // 1], the first two turns attack and then defend, and later turns pick from listPattern.
        if (cntPattern < listFixPattern.Count)
            nowPattern = listFixPattern[cntPattern];
        else
            nowPattern = listPattern[Random.Range(0, listPattern.Count)];
        cntPattern++;
    }

    public void StartTurn()
    {
        if (nowPattern == 0)
        {
            // The attack goes through the hero's armor, and Dead starts once the hero's health is
            // zero or less.
            StateCharacter.character.Damaged(baseAtk);
            if (StateCharacter.currHP <= 0) StartCoroutine(StateCharacter.character.Dead());
        }
        else
        {
            currArmor += baseDef;
        }
        SetPattern();
        StartCoroutine(NextTurn());
    }

    /// <summary>
    /// 아래에 있는 다음 몬스터의 턴, 마지막이면 턴 종료
    /// </summary>
    IEnumerator NextTurn()
    {
        yield return new WaitForSeconds(0.5f);
        Transform _monsters = transform.parent;
        // Only siblings after this one are checked, so monsters act in hierarchy order and
        // inactive ones are skipped.
        for (int i = transform.GetSiblingIndex() + 1; i < _monsters.childCount; i++)
        {
            if (_monsters.GetChild(i).gameObject.activeInHierarchy)
            {
                _monsters.GetChild(i).GetComponent<StateMonster>().StartTurn();
                yield break;
            }
        }
        Singleton.Instance.mngBattle.EndTurn();
    }

    public IEnumerator AddBuff(int id, int cnt)
    {
        // The same buff id stacks its count: adding id 3 with 2 and then with 1 leaves one entry
        // with a count of 3.
        int _index = listBuff.IndexOf(id);
        if (_index < 0)
        {
            listBuff.Add(id);
            listBuffcnt.Add(cnt);
        }
        else
        {
            listBuffcnt[_index] += cnt;
        }
        yield break;
    }

    public void Damaged(int dmg)
    {
        if (currHP <= 0) return; //이미 쓰러짐
        // Armor soaks damage first: 7 damage against 4 armor takes 3 HP and leaves 0 armor.
        if (currArmor >= dmg)
        {
            currArmor -= dmg;
            return;
        }
        currHP -= dmg - currArmor;
        currArmor = 0;
        if (currHP <= 0) StartCoroutine(Die());
    }

    IEnumerator Die()
    {
        GetComponent<TweenAlpha>().PlayReverse();
        // Waits for the fade to finish before hiding the monster and granting rewards.
        yield return new WaitForSeconds(GetComponent<TweenAlpha>().duration);
        O.FF(this.gameObject);
        BattleManager.cntGetTear += 1;
        BattleManager.cntGetItem += 1;
        // A rare reward is counted only when the current battle's monster entry has a type other
        // than normal.
        if ((string)Singleton.Instance.dbMonster[BattleManager.numMonster]["type"] != "normal")
            BattleManager.cntGetRare += 1;
        Singleton.Instance.mngBattle.SetReward();
        Singleton.Instance.mngBattle.CheckMonster();
    }
}
