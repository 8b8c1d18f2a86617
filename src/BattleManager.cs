/*
 * Runs one stage of a card battle. OnEnable starts SetStage, which reads the stage row, draws two
 * monsters by weighted lottery and plays the intro, then hands control through MoveCharcter,
 * WaitBattle, LoadMonsters and StartBattle. Turns alternate through EndTurn and SetTurn, and
 * CheckMonster with WaitDeadCheck moves on to NextBattle once no monster slot is active. A normal
 * stage runs two fights and a boss stage one, counted down in cntBattle, after which GetReward and
 * EndBattle store progress in Singleton and PlayerPrefs. SetViewCard and ClickViewCard fill card
 * view slots from the character's card lists, and OnInfo fills a status panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Split_Unicode;

/// <summary>
/// Holds inspector references plus per-stage state. The static fields belong to the type rather
/// than to an instance, so every BattleManager reads and writes the same counters, monster id and
/// throw count.
/// </summary>
public class BattleManager : MonoBehaviour {
    /// <summary>
    /// Gates ClickEndTurnButton and picks the branch in EndTurn and SetTurn. StartBattle sets it to
    /// true only after the monsters are placed and the start tween has played.
    /// </summary>
    public bool isCharacterTurn = false;

    [Header("Monster")]
    public Transform trnMonsterSmall;
    public Transform trnMonsterRegular;
    public Transform trnMonsterLarge;
    public Transform trnBoss;
    /// <summary>
    /// The monster sprite arrays are indexed by monster id (numMonster). LoadMonsters flips a coin
    /// for each slot to pick imgMonster or imgMonster2, and applies imgMonsterGlow only in non-boss
    /// fights.
    /// </summary>
    public Sprite[] imgMonster;
    public Sprite[] imgMonster2;
    public Sprite[] imgMonsterGlow;
    /// <summary>
    /// Indexed by StateMonster.nowPattern in OnInfo.
    /// </summary>
    public Sprite[] imgMonsterPattern;

    [Header("UI,Object")]
    public GameObject objBattleUI;
    public Transform trnBackground;
    /// <summary>
    /// Indexed by the stage's act column. Normal stages use act - 1, and boss stages use act + 6 in
    /// imgBacground1, so act 2 uses index 1 normally and index 8 on a boss stage.
    /// </summary>
    public Sprite[] imgBacground1;
    public Sprite[] imgBacground2;
    public Sprite[] imgBacground3;
    /// <summary>
    /// NextBattle swaps this into background layer 2 after each non-boss fight.
    /// </summary>
    public Sprite[] imgBacground4;

    [Header("Battle")]
    public Transform trnCharacter;

    [Header("Direction")]
    public TweenPosition twnCharacterTurn;
    public TweenPosition twnMonsterTurn;
    public TweenPosition twnBattleStart;
    public TweenPosition twnBattleEnd;
    /// <summary>
    /// Child 0 and child 1 are switched between normal and boss stages in SetStage. Child 2 holds
    /// the two monster reveal slots, and child 3 is the label for the stage's memory text.
    /// </summary>
    public GameObject objSelect;
    public GameObject objDeadUI;
    public GameObject objWinUI;
    public UILabel txtMemory;
    public UILabel txtMemory2;

    [Header("System")]
    public static int cntGetTear = 0;
    public UILabel txtGetTear;

    public static int cntGetItem = 0;
    public UI2DSprite[] imgItem;
    public UILabel txtGetItem;

    public static int cntGetRare = 0;
    public UILabel txtGetRare;

    /// <summary>
    /// SetReward walks these three arrays using the length of txtRewardItem, so txtRewardRare and
    /// txtRewardTear need at least as many entries.
    /// </summary>
    public UILabel[] txtRewardRare;
    public UILabel[] txtRewardItem;
    public UILabel[] txtRewardTear;
    /// <summary>
    /// Rewound at the start of each fight, at each character turn in SetTurn and in StartTurn.
    /// </summary>
    public TweenPosition twnTurnButton;
    public UILabel txtMonsterScript;

    /// <summary>
    /// Counts the fights left in the stage: 2 on normal stages and 1 on boss stages. NextBattle
    /// counts it down, and LoadMonsters reads it to choose numMon1 (at 2) or numMon2 (otherwise).
    /// </summary>
    private int cntBattle = 0;
    /// <summary>
    /// Monster ids drawn in SetStage. A boss stage only ever uses numMon2, because its cntBattle
    /// starts at 1.
    /// </summary>
    private int numMon1;
    private int numMon2;
    private int numStage;
    private int numItem;

    private bool isBoss;
    public GameObject btnRebirth1;

    /// <summary>
    /// Set and cleared within the same PlayNextStage call, so it only blocks re-entry while that
    /// call is running.
    /// </summary>
    private bool isEnter = false;
    /// <summary>
    /// Container of the current fight's monster slots, chosen in LoadMonsters. SetTurn,
    /// CheckMonster, ClickEndTurnButton and MovePosRelic all scan its children.
    /// </summary>
    public Transform trnMonsters;
    public static int numMonster;

    /// <summary>
    /// Child 0 carries a BoxCollider2D that Throw and Deck views turn off until the picks are done.
    /// Child 1 holds the card slots that every view mode reuses.
    /// </summary>
    public Transform trnViewCard;
    private ViewMode viewMode = ViewMode.Deck;

    /// <summary>
    /// Number of cards still to pick in the card view. ClickViewCard lowers it by one per click and
    /// closes the view once it is 0 or below.
    /// </summary>
    public static int cntThrow;
    /// <summary>
    /// Recomputed from the monster slots on every ClickEndTurnButton call.
    /// </summary>
    private bool canEndTurn;
    public GameObject objMemoryCore;
    public GameObject objMemoryGeneral;
    public TweenPosition twnNextBattle;
    public Transform btnEpilogue;
    public Transform btnNormal;
    /// <summary>
    /// ClickMemory sets this to true only when the stage number is a multiple of 5, and to false
    /// otherwise.
    /// </summary>
    public bool isFirstBossClear=false;
    /// <summary>
    /// Picture used for the boss reveal in SetStage. Being static, it carries over between stages
    /// until something assigns it again.
    /// </summary>
    public static Sprite _img;

    public Transform scnLobby;
    public Transform eftUpgrade;
    public GameObject winReward;
    public GameObject objMemory;
    public Transform trnInfo;

    /// <summary>
    /// Selects which card list SetViewCard shows. Deck shows the shuffled current list followed by
    /// the used list, Curr shows the current list (sorted or shuffled), Used shows the used list,
    /// and Throw shows the active cards in hand. ClickViewCard acts only in Throw and Deck modes.
    /// </summary>
    public enum ViewMode {
        Deck,
        Curr,
        Used,
        Throw,
    }

    /// <summary>
    /// Runs O.FF or O.N on the four monster containers, the death panel child and the rebirth
    /// button, then starts SetStage. Every enable therefore begins the stage that
    /// Singleton.currStage names at that moment.
    /// </summary>
    public void OnEnable () {
        O.FF(trnMonsterLarge);
        O.FF(trnMonsterRegular);
        O.FF(trnMonsterSmall);
        O.FF(trnBoss);
        O.N(objDeadUI.transform.GetChild(0));
        O.FF(btnRebirth1);
        StartCoroutine(SetStage());
    }

    /// <summary>
    /// Coroutine that prepares the stage and plays its intro before the first fight. The order
    /// matters: the stage number and reward counters come first, then the boss test sets cntBattle
    /// and the backgrounds, then the monster pool is built and both monsters are drawn, and only
    /// after the reveal does MoveCharcter start the fight.
    /// </summary>
    public IEnumerator SetStage () {
        numStage = Singleton.Instance.currStage;
        // numItem is the stage's item column. It sets the reward icons here and picks the savItem
        // slot in GetReward.
        numItem = (int)Singleton.Instance.dbStage[numStage]["item"];
        for (int i = 0; i < imgItem.Length; i++) {
            imgItem[i].sprite2D = Singleton.Instance.imgItems[numItem];
        }

        // The counters are zeroed before SetReward, so every reward label starts the stage at 0.
        cntGetTear = 0;
        cntGetItem = 0;
        cntGetRare = 0;
        SetReward();

        // Every fifth stage (5, 10, ... 35) is a boss stage with a single fight, and all other
        // stages have two fights.
        if ((numStage % 5) == 0) {
            O.FF(objSelect.transform.GetChild(0));
            O.N(objSelect.transform.GetChild(1));
            isBoss = true;
            cntBattle = 1;
            // On a boss stage of act 3 this uses imgBacground1[9], and layers 1 and 2 are cleared
            // to null.
            trnBackground.GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgBacground1[(int)Singleton.Instance.dbStage[numStage]["act"] + 6];
            trnBackground.GetChild(1).GetComponent<UI2DSprite>().sprite2D = null;
            trnBackground.GetChild(2).GetComponent<UI2DSprite>().sprite2D = null;
        } else {
            O.N(objSelect.transform.GetChild(0));
            O.FF(objSelect.transform.GetChild(1));
            isBoss = false;
            cntBattle = 2;
            trnBackground.GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgBacground1[(int)Singleton.Instance.dbStage[numStage]["act"] - 1];
            trnBackground.GetChild(1).GetComponent<UI2DSprite>().sprite2D = imgBacground2[(int)Singleton.Instance.dbStage[numStage]["act"] - 1];
            trnBackground.GetChild(2).GetComponent<UI2DSprite>().sprite2D = imgBacground3[(int)Singleton.Instance.dbStage[numStage]["act"] - 1];
        }

        List<int> listMonsters = new List<int>();


        // Draw weights: each present normal monster goes into the pool three times and each
        // present elite _elite times.
        int _normal = 3;
        int _elite = 2;

        // Relic 25 adds one elite copy per slot and relic 26 removes one, once per equipped entry.
        // If _elite drops to 0 or below, the elite loop runs no times and no elite can be drawn.
        for(int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++) //보스제외 엘리트 몬스터 나올 확률 수정
        {
            switch(Singleton.Instance.savEquipRelic[i])
            {
                case 25:
                    _elite += 1;
                    break;
                case 26:
                    _elite -= 1;
                    break;
            }
        }

        // Reads columns normal_1 to normal_3 and elite_1 to elite_3, where -1 means no monster.
        // For example, with normal_1 = 4, elite_1 = 9, all others -1 and no relics, the pool is
        // [4,4,4,9,9], so monster 9 is drawn with chance 2/5; relic 25 raises this to 3/6.
        for (int i = 1; i < 4; i++) { //보스 제외
            for(int j = 0; j < _normal; j++) //일반 몬스터
            {
                if ((int)Singleton.Instance.dbStage[numStage]["normal_" + i] != -1) {
                    listMonsters.Add((int)Singleton.Instance.dbStage[numStage]["normal_" + i]);
                }
            }
            for (int j = 0; j < _elite; j++)
            {
                if ((int)Singleton.Instance.dbStage[numStage]["elite_" + i] != -1)
                {
                    listMonsters.Add((int)Singleton.Instance.dbStage[numStage]["elite_" + i]);
                }
            }
        }

        // Random.Range with int arguments excludes its max, so every pool index can come out. The
        // two draws are independent, so both fights may use the same monster. At least one column
        // must be other than -1, because indexing an empty pool throws.
        numMon1 = listMonsters[UnityEngine.Random.Range(0, listMonsters.Count)];
        numMon2 = listMonsters[UnityEngine.Random.Range(0, listMonsters.Count)];

        O.N(objSelect);
        // Both branches below use this memory label on child 3.
        objSelect.transform.GetChild(3).GetComponent<UILabel>().text = (string)Singleton.Instance.dbStage[numStage]["memory"];
        // A boss stage shows _img for 2 s and then fades. A normal stage reveals both drawn
        // monsters one after the other before the same fade.
        if (isBoss) {
            objSelect.transform.GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = _img;
            yield return new WaitForSeconds(2f);
            Singleton.Instance.drcFade.PlayForward();
            yield return new WaitForSeconds(0.3f);
            O.FF(objSelect);
            Singleton.Instance.drcFade.PlayReverse();
            SoundManager.Instance.ChangePlayBackGroundMusic(SoundManager.bgm.Combat1);
        } else {
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Transition3);
            yield return new WaitForSeconds(0.5f);
            // Each reveal rotates child 0 of a card pair for 0.9 s. It then disables and rewinds
            // both rotation tweens of that pair, so the next stage starts them from the beginning.
            Tween.Rotation_PlayF(objSelect.transform.GetChild(0).GetChild(0).GetChild(0).gameObject);
            yield return new WaitForSeconds(0.9f);
            objSelect.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TweenRotation>().enabled = false;
            objSelect.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TweenRotation>().enabled = false;
            objSelect.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TweenRotation>().ResetToBeginning();
            objSelect.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TweenRotation>().ResetToBeginning();
            // Child 0 of the reveal slot is used when the monster's type is "normal", and child 1
            // for any other type.
            GameObject _mon1 = objSelect.transform.GetChild(2).GetChild(0).GetChild((string)Singleton.Instance.dbMonster[numMon1]["type"] == "normal" ? 0 : 1).gameObject;
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack3);
            O.N(_mon1);
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Transition3);
            yield return new WaitForSeconds(0.5f);
            Tween.Rotation_PlayF(objSelect.transform.GetChild(0).GetChild(1).GetChild(0).gameObject);
            yield return new WaitForSeconds(0.9f);
            objSelect.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<TweenRotation>().enabled = false;
            objSelect.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<TweenRotation>().enabled = false;
            objSelect.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<TweenRotation>().ResetToBeginning();
            objSelect.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<TweenRotation>().ResetToBeginning();
            GameObject _mon2 = objSelect.transform.GetChild(2).GetChild(1).GetChild((string)Singleton.Instance.dbMonster[numMon2]["type"] == "normal" ? 0 : 1).gameObject;
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack3);
            O.N(_mon2);

            // The reveal stays on screen 2 s. The fade then covers the switch, during which both
            // revealed slots get O.FF before the combat music changes.
            yield return new WaitForSeconds(2f);
            Singleton.Instance.drcFade.PlayForward();
            yield return new WaitForSeconds(0.3f);
            O.FF(objSelect);
            Singleton.Instance.drcFade.PlayReverse();
            O.FF(_mon1);
            O.FF(_mon2);
            SoundManager.Instance.ChangePlayBackGroundMusic(SoundManager.bgm.Combat2);
        }
        // A short pause after the fade, before the character starts running into the first fight.
        yield return new WaitForSeconds(0.5f);
        MoveCharcter();
    }

    /// <summary>
    /// Handles both revive buttons. When ButtonClick.current is "jem" the revive costs 5 from
    /// cntJem; any other value goes to AdsManager.adsmanager.Rebirth.
    /// </summary>
    public void ClickRebirth () {
        if (ButtonClick.current == "jem") {
            // With fewer than 5 jems nothing is spent, and the method returns right after the O.N
            // call on winPrice.
            if (Singleton.Instance.cntJem < 5) {
                O.N(Singleton.Instance.winPrice);
                return;
            } else {
                Singleton.Instance.cntJem -= 5;
                // SetState runs after the deduction and before RebirthNeo restores HP.
                Singleton.Instance.SetState();
                RebirthNeo();

            }
        } else {
            AdsManager.adsmanager.Rebirth();
        }
    }

    /// <summary>
    /// Moves to the next stage at the cost of one token. With 0 or fewer tokens, or while a call is
    /// already running, it does nothing.
    /// </summary>
    public void PlayNextStage () {
        if (TokenManager.cntToken <= 0) {
            return;
        }
        if (isEnter) {
            return;
        }
        isEnter = true;
        TokenManager.cntToken--;
        // currStage is raised before the O.FF and O.N pair on this object, because SetStage,
        // started from OnEnable, reads it.
        Singleton.Instance.currStage++;
        O.FF (this.gameObject);
        O.N (this.gameObject);
        isEnter = false;
    }

    /// <summary>
    /// Restores currHP to maxHp and refreshes the character. WaitDeadCheck polls currHP every 0.1 s
    /// and goes on to NextBattle as soon as it is above 0, so this call releases a stage whose
    /// character died.
    /// </summary>
    public void RebirthNeo()
    {
        StateCharacter.currHP = StateCharacter.maxHp;
        trnCharacter.GetComponent<StateCharacter>().SetHP();
        O.N(btnRebirth1);
        O.FF(objDeadUI.transform.GetChild(0));
        O.FF(objDeadUI);
    }

    /// <summary>
    /// Writes the three counters to the plain labels, and with an "x" prefix to every reward row.
    /// For example, cntGetItem = 3 shows "3" and "x3".
    /// </summary>
    public void SetReward () {
        txtGetTear.text = cntGetTear.ToString();
        txtGetItem.text = cntGetItem.ToString();
        txtGetRare.text = cntGetRare.ToString();
        for (int i = 0; i < txtRewardItem.Length; i++) {
            txtRewardItem[i].text = "x" + cntGetItem;
            txtRewardRare[i].text = "x" + cntGetRare;
            txtRewardTear[i].text = "x" + cntGetTear;
        }
    }

    /// <summary>
    /// Called once per stage from NextBattle, after the last fight. It raises a daily counter
    /// (Qday2 on boss stages, Qday1 otherwise) and a chapter counter keyed by (stage - 1) / 5, so
    /// stage 12 raises "Qnormal2". It then adds the stage counters to the tear total and the
    /// savItem slots.
    /// </summary>
    public void GetReward () {
        if (numStage % 5 == 0) {
            PlayerPrefs.SetInt("Qday" + 2, PlayerPrefs.GetInt("Qday" + 2) + 1);
        } else {
            PlayerPrefs.SetInt("Qday" + 1, PlayerPrefs.GetInt("Qday" + 1) + 1);
        }
        PlayerPrefs.SetInt("Qnormal" + (numStage - 1) / 5, PlayerPrefs.GetInt("Qnormal" + (numStage - 1) / 5) + 1);
        Singleton.Instance.cntTear += cntGetTear;
        // The item reward goes to the stage's own item slot numItem, and the rare reward always
        // goes to slot 0.
        Singleton.Instance.savItem[numItem] += cntGetItem;
        Singleton.Instance.savItem[0] += cntGetRare;
        // SetState runs after all totals are added. The data is written by the SaveData call at
        // the end of NextBattle.
        Singleton.Instance.SetState();
    }

    /// <summary>
    /// Starts the run animation and the wait that leads into a fight. SetStage calls it once, and
    /// NextBattle calls it again while fights remain.
    /// </summary>
    private void MoveCharcter () {
        AnimationCharacter.Run();
        StartCoroutine(WaitBattle());
    }

    private void StopCharcter () {
        AnimationCharacter.Idle();
    }

    /// <summary>
    /// The first yield waits for the character's Reset coroutine to finish before monsters load.
    /// The character turns idle 0.3 s later, and then the fight starts.
    /// </summary>
    IEnumerator WaitBattle () {
        yield return StartCoroutine(trnCharacter.GetComponent<StateCharacter>().Reset());
        LoadMonsters();
        yield return new WaitForSeconds(0.3f);
        StopCharcter();
        StartCoroutine(StartBattle());
    }

    /// <summary>
    /// Sets up the monster slots for the current fight. The monster id depends on cntBattle, the
    /// container on the monster's counter column (1 large, 2 regular, 3 small, or the boss
    /// container on boss stages), and the greeting line on size and chapter.
    /// </summary>
    private void LoadMonsters () {
        // cntBattle is 2 only in the first fight of a normal stage. The second fight, and the
        // single boss fight that starts at 1, use numMon2.
        if (cntBattle == 2) {
            numMonster = numMon1;
        } else {
            numMonster = numMon2;
        }

        O.FF(trnMonsterLarge);
        O.FF(trnMonsterRegular);
        O.FF(trnMonsterSmall);
        O.FF(trnBoss);

        // A counter value outside 1 to 3 leaves trnMonsters and the greeting label as they were
        // before this call.
        switch ((int)Singleton.Instance.dbMonster[numMonster]["counter"]) {
            case 1:
                trnMonsters = trnMonsterLarge;
                // Large monsters get a general line (rows 41 to 81) or a chapter line with even
                // odds. Regular and small monsters always get a general line.
                if (UnityEngine.Random.Range(0, 2) > 0) {
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(41, 82)]["script"];
                } else {
                    // The chapter is (currStage - 1) / 5, so stages 1 to 5 give 0, 6 to 10 give 1,
                    // and 31 to 35 give 6. The Range max is exclusive, so case 0 draws rows 82 to
                    // 88. A chapter above 6 leaves the label unchanged.
                    switch ((Singleton.Instance.currStage - 1) / 5) {
                        case 0:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(82, 89)]["script"];
                            break;
                        case 1:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(89, 95)]["script"];
                            break;
                        case 2:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(95, 102)]["script"];
                            break;
                        case 3:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(102, 107)]["script"];
                            break;
                        case 4:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(107, 112)]["script"];
                            break;
                        case 5:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(112, 119)]["script"];
                            break;
                        case 6:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(119, 124)]["script"];
                            break;
                    }
                }
                break;
            case 2:
                trnMonsters = trnMonsterRegular;
                txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(41, 82)]["script"];
                break;
            case 3:
                trnMonsters = trnMonsterSmall;
                txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(41, 82)]["script"];
                break;
        }
        // Boss fights override both the container and the line, always using the chapter line.
        // They also run O.N on the rebirth button and O.FF on the death panel and its child 0.
        if (isBoss) {
            O.N(btnRebirth1);
            O.FF(objDeadUI.transform.GetChild(0));
            O.FF(objDeadUI);
            switch ((Singleton.Instance.currStage - 1) / 5) {
                case 0:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(82, 89)]["script"];
                    break;
                case 1:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(89, 95)]["script"];
                    break;
                case 2:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(95, 102)]["script"];
                    break;
                case 3:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(102, 107)]["script"];
                    break;
                case 4:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(107, 112)]["script"];
                    break;
                case 5:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(112, 119)]["script"];
                    break;
                case 6:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(119, 124)]["script"];
                    break;
            }
            trnMonsters = trnBoss;
        }

        // Every child of the chosen container is prepared, whether or not it was used in an
        // earlier fight.
        for (int i = 0; i < trnMonsters.childCount; i++) {
            // from and to are set before ResetToBeginning and PlayForward, so each slot's alpha
            // tween runs from 0 to 1 from its start.
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().to = 1;
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().from = 0;
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().ResetToBeginning();
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().PlayForward();
            O.N(trnMonsters.GetChild(i));
            // The sprite variant is drawn separately for each slot, so two slots in one fight can
            // show different art of the same monster.
            if (UnityEngine.Random.Range(0, 2) == 0) {
                trnMonsters.GetChild(i).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgMonster[numMonster];
            } else {
                trnMonsters.GetChild(i).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgMonster2[numMonster];
            }
            // Boss slots keep whatever glow sprite they already have.
            if (!isBoss) {  
                trnMonsters.GetChild(i).GetChild(0).GetChild(1).GetComponent<UI2DSprite>().sprite2D = imgMonsterGlow[numMonster];
            }

            // Every slot in one fight gets the same stats from the same monster row.
            StateMonster _stateMonster = trnMonsters.GetChild(i).GetComponent<StateMonster>();
            // Stats scale by (10 + stage) / 10 in float and truncate on the int cast. hp 40 on
            // stage 5 gives 40 * 15 / 10 = 60, and atk 7 on stage 12 gives 15.4, stored as 15.
            _stateMonster.maxHP = (int)((int)Singleton.Instance.dbMonster[numMonster]["hp"] * (10f + Singleton.Instance.currStage) / 10f);
            _stateMonster.baseAtk = (int)((int)Singleton.Instance.dbMonster[numMonster]["atk"] * (10f + Singleton.Instance.currStage) / 10f);
            _stateMonster.baseDef = (int)((int)Singleton.Instance.dbMonster[numMonster]["def"] * (10f + Singleton.Instance.currStage) / 10f);

            // Columns 1 to 4 are read for buffs, random patterns and fixed patterns, and a -1
            // skips that entry. A buff id and its count are added together, so listFixBuff and
            // listFixBuffcnt stay aligned by index.
            for (int j = 1; j < 5; j++) { //버프
                if ((int)Singleton.Instance.dbMonster[numMonster]["buff_" + j] != -1) {
                    _stateMonster.listFixBuff.Add((int)Singleton.Instance.dbMonster[numMonster]["buff_" + j]);
                    _stateMonster.listFixBuffcnt.Add((int)Singleton.Instance.dbMonster[numMonster]["buffcnt_" + j]);
                }

                //패턴 랜덤
                if ((int)Singleton.Instance.dbMonster[numMonster]["pattern_" + j] != -1) {
                    _stateMonster.listPattern.Add((int)Singleton.Instance.dbMonster[numMonster]["pattern_" + j]);
                }

                //고정 패턴
                if ((int)Singleton.Instance.dbMonster[numMonster]["fixpattern_" + j] != -1) {
                    _stateMonster.listFixPattern.Add((int)Singleton.Instance.dbMonster[numMonster]["fixpattern_" + j]);
                }
            }
        }
    }

    /// <summary>
    /// Rewinds the turn button, waits 1 s after the O.N call on the container, then plays the start
    /// tween and the monster line. isCharacterTurn is set only after this, so ClickEndTurnButton
    /// does nothing until then.
    /// </summary>
    IEnumerator StartBattle () {
        twnTurnButton.ResetToBeginning();
        O.N(trnMonsters);
        yield return new WaitForSeconds(1f);
        twnBattleStart.PlayForward();
        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Text1);
        StartCoroutine(OnMonsterText());
        isCharacterTurn = true;
        O.N(objBattleUI);
    }

    /// <summary>
    /// The monster line stays up for 8 s before its scale tween plays in reverse. StartBattle does
    /// not wait on it.
    /// </summary>
    IEnumerator OnMonsterText () {
        Tween.Scale_PlayF(txtMonsterScript.gameObject);
        yield return new WaitForSeconds(8f);
        Tween.Scale_PlayR(txtMonsterScript.gameObject);
    }

    /// <summary>
    /// Runs after EndTurn has flipped isCharacterTurn. It waits 0.5 s, plays the banner for the
    /// side now on turn, waits 1 s more and then starts that side's turn.
    /// </summary>
    IEnumerator SetTurn () {
        yield return new WaitForSeconds(0.5f);
        if (isCharacterTurn) {
            twnCharacterTurn.PlayForward();
            yield return new WaitForSeconds(1f);
            twnTurnButton.ResetToBeginning();
            trnCharacter.GetComponent<StateCharacter>().StartTurn();
        } else {
            twnMonsterTurn.PlayForward();
            yield return new WaitForSeconds(1f);

            // Only the first active monster slot gets StartTurn, because the loop stops there.
            for (int i = 0; i < trnMonsters.childCount; i++) {
                if (trnMonsters.GetChild(i).gameObject.activeInHierarchy) {
                    trnMonsters.GetChild(i).GetComponent<StateMonster>().StartTurn();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 죽음 확인
    /// </summary>
    public void CheckMonster () {
        // The battle ends when no active monster remains.
        int _cntAliveMonster = 0;
        for (int i = 0; i < trnMonsters.childCount; i++) {
            // activeInHierarchy also depends on parent objects, so a slot counts as alive only
            // while it and its container are both active.
            if (trnMonsters.GetChild(i).gameObject.activeInHierarchy) {
                _cntAliveMonster += 1;
            }
        }
        Debug.Log(_cntAliveMonster);
        // A count of 0 starts WaitDeadCheck by name, which is what lets OnDisable stop it with
        // StopCoroutine("WaitDeadCheck").
        if (_cntAliveMonster == 0) {
            StartCoroutine("WaitDeadCheck");
        }
    }

    /// <summary>
    /// Waits 0.5 s, then goes to NextBattle if the character is alive. Otherwise it starts the
    /// character's Dead coroutine and polls every 0.1 s, with no time limit, until currHP is above
    /// 0 (RebirthNeo sets it to maxHp).
    /// </summary>
    IEnumerator WaitDeadCheck () {
        yield return new WaitForSeconds(0.5f);
        if (StateCharacter.currHP > 0) {
            NextBattle();
        } else {
            StartCoroutine(trnCharacter.GetComponent<StateCharacter>().Dead());
            while (true) {
                yield return new WaitForSeconds(0.1f);
                if (StateCharacter.currHP > 0) {
                    break;
                }
            }
            NextBattle();
        }
    }

    /// <summary>
    /// Fills the card view for the given mode. First O.FF runs on every slot under trnViewCard
    /// child 1. Then slot i is filled from the mode's card list, each time with the same steps: the
    /// 200 burn offset, the dbCards fields, the skill list and the infoFigure markers. The slot
    /// count must cover the length of the list being shown.
    /// </summary>
    public void SetViewCard (ViewMode mode) {
        viewMode = mode;
        for (int i = 0; i < trnViewCard.GetChild(1).childCount; i++) {
            O.FF(trnViewCard.GetChild(1).GetChild(i));
        }
        switch (mode) {
            case ViewMode.Deck:
                {
                trnViewCard.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                // The list is copied, then shuffled by repeatedly removing a random element, so
                // currCard keeps its order. For example, [3, 7, 205] may come out as [205, 3, 7].
                List<int> _limit = new List<int>(StateCharacter.character.currCard);
                List<int> _set = new List<int>();

                while (_limit.Count > 0) {
                    int _rand = UnityEngine.Random.Range(0, _limit.Count);
                    _set.Add(_limit[_rand]);
                    _limit.RemoveAt(_rand);
                }
                for (int i = 0; i < _set.Count; i++) {
                    StateCard _stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                    _stateCard.numCard = _set[i];
                    // Card ids of 200 and up mark burned cards. The flag is set and 200 is removed
                    // before lookup, so 203 reads as card 3 burned. The flag is cleared first,
                    // since slots are reused.
                    _stateCard.isBurn = false;
                    if (_stateCard.numCard >= 200) {
                        _stateCard.isBurn = true;
                        _stateCard.numCard -= 200;
                    }
                    // infoFigure gets its markers in a fixed order: "#" when figure1 is set, "!"
                    // when type1 is AtkSec, SecPierc or SecHp, "@" when figure_sub1 is set, "&"
                    // when a second skill exists, and "$" when cost is -1.
                    _stateCard.infoFigure = new List<string>();
                    _stateCard.nameCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["name"];
                    _stateCard.costCard = (int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"];
                    _stateCard.infoCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["info"];
                    _stateCard.typeUse = (StateCard.UseTarget)((int)Singleton.Instance.dbCards[_stateCard.numCard]["target"]);
                    // The image index is the attribute plus numCard / 51 in integer division.
                    // Attribute 2 with card 60 gives 2 + 1 = 3, and cards 0 to 50 add nothing.
                    _stateCard.numCardImg = (int)Singleton.Instance.dbCards[_stateCard.numCard]["attribute"] + _stateCard.numCard / 51;
                    _stateCard.listSkill = new List<StateCard.Data>();
                    StateCard.Data _data = new StateCard.Data();
                    _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"];
                    _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub1"];
                    _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"];
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"] != string.Empty) {
                        _stateCard.infoFigure.Add("#");
                    }
                    _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"];
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "AtkSec" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecPierc" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecHp") {
                        _stateCard.infoFigure.Add("!");
                    }
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"] != string.Empty) {
                        _stateCard.infoFigure.Add("@");
                    }
                    _stateCard.listSkill.Add(_data);
                    // A second skill entry is built only when type2 is not empty, and listSkill
                    // then holds two entries.
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"] != string.Empty) {
                        _stateCard.infoFigure.Add("&");
                        _data = new StateCard.Data();
                        _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"];
                        _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub2"];
                        _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure2"];
                        _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub2"];
                        _stateCard.listSkill.Add(_data);
                    }
                    if ((int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"] == -1) {
                        _stateCard.infoFigure.Add("$");
                    }
                    O.N(trnViewCard.GetChild(1).GetChild(i));
                }
                // Used cards follow the shuffled current cards, in their stored order, starting at
                // slot _set.Count. For example, 5 current and 3 used cards fill slots 0 to 7.
                for (int i = _set.Count; i < (_set.Count + StateCharacter.character.usedCard.Count); i++) {
                    StateCard _stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard> ();
                    _stateCard.numCard = StateCharacter.character.usedCard[i - _set.Count];
                    _stateCard.isBurn = false;
                    if (_stateCard.numCard >= 200) {
                        _stateCard.isBurn = true;
                        _stateCard.numCard -= 200;
                    }
                    _stateCard.infoFigure = new List<string> ();
                    _stateCard.nameCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["name"];
                    _stateCard.costCard = (int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"];
                    _stateCard.infoCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["info"];
                    _stateCard.typeUse = (StateCard.UseTarget)((int)Singleton.Instance.dbCards[_stateCard.numCard]["target"]);
                    _stateCard.numCardImg = (int)Singleton.Instance.dbCards[_stateCard.numCard]["attribute"] + _stateCard.numCard / 51;
                    _stateCard.listSkill = new List<StateCard.Data> ();
                    StateCard.Data _data = new StateCard.Data ();
                    _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"];
                    _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub1"];
                    _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"];
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"] != string.Empty) {
                        _stateCard.infoFigure.Add ("#");
                    }
                    _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"];
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "AtkSec" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecPierc" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecHp") {
                        _stateCard.infoFigure.Add ("!");
                    }
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"] != string.Empty) {
                        _stateCard.infoFigure.Add ("@");
                    }
                    _stateCard.listSkill.Add (_data);
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"] != string.Empty) {
                        _stateCard.infoFigure.Add ("&");
                        _data = new StateCard.Data ();
                        _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"];
                        _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub2"];
                        _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure2"];
                        _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub2"];
                        _stateCard.listSkill.Add (_data);
                    }
                    if ((int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"] == -1) {
                        _stateCard.infoFigure.Add ("$");
                    }
                    O.N (trnViewCard.GetChild (1).GetChild (i));
                }
                }
                break;
            // With StateCharacter.isViewSort set, cards appear in currCard order. Otherwise the
            // same shuffle as in Deck mode is used, without the used cards.
            case ViewMode.Curr:
                if (StateCharacter.isViewSort) {
                    for (int i = 0; i < StateCharacter.character.currCard.Count; i++) {
                        StateCard _stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                        _stateCard.numCard = StateCharacter.character.currCard[i];
                        _stateCard.isBurn = false;
                        if (_stateCard.numCard >= 200) {
                            _stateCard.isBurn = true;
                            _stateCard.numCard -= 200;
                        }
                        _stateCard.infoFigure = new List<string>();
                        _stateCard.nameCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["name"];
                        _stateCard.costCard = (int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"];
                        _stateCard.infoCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["info"];
                        _stateCard.typeUse = (StateCard.UseTarget)((int)Singleton.Instance.dbCards[_stateCard.numCard]["target"]);
                        _stateCard.numCardImg = (int)Singleton.Instance.dbCards[_stateCard.numCard]["attribute"] + _stateCard.numCard / 51;
                        _stateCard.listSkill = new List<StateCard.Data>();
                        StateCard.Data _data = new StateCard.Data();
                        _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"];
                        _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub1"];
                        _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"];
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"] != string.Empty) {
                            _stateCard.infoFigure.Add("#");
                        }
                        _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"];
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "AtkSec" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecPierc" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecHp") {
                            _stateCard.infoFigure.Add("!");
                        }
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"] != string.Empty) {
                            _stateCard.infoFigure.Add("@");
                        }
                        _stateCard.listSkill.Add(_data);
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"] != string.Empty) {
                            _stateCard.infoFigure.Add("&");
                            _data = new StateCard.Data();
                            _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"];
                            _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub2"];
                            _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure2"];
                            _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub2"];
                            _stateCard.listSkill.Add(_data);
                        }
                        if ((int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"] == -1) {
                            _stateCard.infoFigure.Add("$");
                        }
                        O.N(trnViewCard.GetChild(1).GetChild(i));
                    }
                } else {
                    List<int> _limit = new List<int>(StateCharacter.character.currCard);
                    List<int> _set = new List<int>();

                    while (_limit.Count > 0) {
                        int _rand = UnityEngine.Random.Range(0, _limit.Count);
                        _set.Add(_limit[_rand]);
                        _limit.RemoveAt(_rand);
                    }
                    for (int i = 0; i < _set.Count; i++) {
                        StateCard _stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                        _stateCard.numCard = _set[i];
                        _stateCard.isBurn = false;
                        if (_stateCard.numCard >= 200) {
                            _stateCard.isBurn = true;
                            _stateCard.numCard -= 200;
                        }
                        _stateCard.infoFigure = new List<string>();
                        _stateCard.nameCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["name"];
                        _stateCard.costCard = (int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"];
                        _stateCard.infoCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["info"];
                        _stateCard.typeUse = (StateCard.UseTarget)((int)Singleton.Instance.dbCards[_stateCard.numCard]["target"]);
                        _stateCard.numCardImg = (int)Singleton.Instance.dbCards[_stateCard.numCard]["attribute"] + _stateCard.numCard / 51;
                        _stateCard.listSkill = new List<StateCard.Data>();
                        StateCard.Data _data = new StateCard.Data();
                        _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"];
                        _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub1"];
                        _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"];
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"] != string.Empty) {
                            _stateCard.infoFigure.Add("#");
                        }
                        _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"];
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "AtkSec" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecPierc" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecHp") {
                            _stateCard.infoFigure.Add("!");
                        }
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"] != string.Empty) {
                            _stateCard.infoFigure.Add("@");
                        }
                        _stateCard.listSkill.Add(_data);
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"] != string.Empty) {
                            _stateCard.infoFigure.Add("&");
                            _data = new StateCard.Data();
                            _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"];
                            _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub2"];
                            _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure2"];
                            _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub2"];
                            _stateCard.listSkill.Add(_data);
                        }
                        if ((int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"] == -1) {
                            _stateCard.infoFigure.Add("$");
                        }
                        O.N(trnViewCard.GetChild(1).GetChild(i));
                    }
                }
                break;
            case ViewMode.Used:
                // Used cards are shown in stored order, one slot per entry, and the collider on
                // child 0 is left as it is.
                for (int i = 0; i < StateCharacter.character.usedCard.Count; i++) {
                    StateCard _stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                    _stateCard.numCard = StateCharacter.character.usedCard[i];
                    _stateCard.isBurn = false;
                    if(_stateCard.numCard >= 200) {
                        _stateCard.isBurn = true;
                        _stateCard.numCard -= 200;
                    }
                    _stateCard.infoFigure = new List<string>();
                    _stateCard.nameCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["name"];
                    _stateCard.costCard = (int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"];
                    _stateCard.infoCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["info"];
                    _stateCard.typeUse = (StateCard.UseTarget)((int)Singleton.Instance.dbCards[_stateCard.numCard]["target"]);
                    _stateCard.numCardImg = (int)Singleton.Instance.dbCards[_stateCard.numCard]["attribute"] + _stateCard.numCard / 51;
                    _stateCard.listSkill = new List<StateCard.Data>();
                    StateCard.Data _data = new StateCard.Data();
                    _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"];
                    _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub1"];
                    _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"];
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"] != string.Empty) {
                        _stateCard.infoFigure.Add("#");
                    }
                    _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"];
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "AtkSec" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecPierc" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecHp") {
                        _stateCard.infoFigure.Add("!");
                    }
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"] != string.Empty) {
                        _stateCard.infoFigure.Add("@");
                    }
                    _stateCard.listSkill.Add(_data);
                    if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"] != string.Empty) {
                        _stateCard.infoFigure.Add("&");
                        _data = new StateCard.Data();
                        _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"];
                        _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub2"];
                        _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure2"];
                        _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub2"];
                        _stateCard.listSkill.Add(_data);
                    }
                    if ((int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"] == -1) {
                        _stateCard.infoFigure.Add("$");
                    }
                    O.N(trnViewCard.GetChild(1).GetChild(i));
                }
                break;
            case ViewMode.Throw:
                // Deck and Throw views disable the collider on view child 0. ClickViewCard enables
                // it again when cntThrow reaches 0.
                trnViewCard.GetChild(0).GetComponent<BoxCollider2D> ().enabled = false;
                for (int i = 0; i < StateCharacter.character.trnCards.childCount; i++) {
                    // Only active hand slots are copied, and view slot i always mirrors hand slot
                    // i. This lets ClickViewCard find the hand card from the clicked slot's
                    // sibling index.
                    if (StateCharacter.character.trnCards.GetChild(i).gameObject.activeInHierarchy) {
                        StateCard _stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                        _stateCard.numCard = StateCharacter.character.trnCards.GetChild(i).GetComponent<StateCard> ().numCard;
                        _stateCard.isBurn = false;
                        if (_stateCard.numCard >= 200) {
                            _stateCard.isBurn = true;
                            _stateCard.numCard -= 200;
                        }
                        _stateCard.infoFigure = new List<string>();
                        _stateCard.nameCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["name"];
                        _stateCard.costCard = (int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"];
                        _stateCard.infoCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["info"];
                        _stateCard.typeUse = (StateCard.UseTarget)((int)Singleton.Instance.dbCards[_stateCard.numCard]["target"]);
                        _stateCard.numCardImg = (int)Singleton.Instance.dbCards[_stateCard.numCard]["attribute"] + _stateCard.numCard / 51;
                        _stateCard.listSkill = new List<StateCard.Data>();
                        StateCard.Data _data = new StateCard.Data();
                        _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"];
                        _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub1"];
                        _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"];
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"] != string.Empty) {
                            _stateCard.infoFigure.Add("#");
                        }
                        _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"];
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "AtkSec" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecPierc" ||
                            (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecHp") {
                            _stateCard.infoFigure.Add("!");
                        }
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"] != string.Empty) {
                            _stateCard.infoFigure.Add("@");
                        }
                        _stateCard.listSkill.Add(_data);
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"] != string.Empty) {
                            _stateCard.infoFigure.Add("&");
                            _data = new StateCard.Data();
                            _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"];
                            _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub2"];
                            _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure2"];
                            _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub2"];
                            _stateCard.listSkill.Add(_data);
                        }
                        if ((int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"] == -1) {
                            _stateCard.infoFigure.Add("$");
                        }
                        O.N(trnViewCard.GetChild(1).GetChild(i));
                    }
                }
                break;
        }
        O.N(trnViewCard);
    }

    /// <summary>
    /// 던질카드 정보 확인
    /// </summary>
    public void ClickViewCard()
    {
        // Only Throw and Deck views respond to a click. A click in the Curr or Used view changes
        // nothing.
        switch (viewMode)
        {
            case ViewMode.Throw:
                O.FF(StateCharacter.character.trnCards.GetChild(ButtonClick.currentObj.transform.GetSiblingIndex())); //던진카드 파괴
                O.FF(ButtonClick.currentObj); //클릭된 오브젝트 파괴
                // The stored id is the view slot's numCard, from which SetViewCard already removed
                // the 200 offset.
                StateCharacter.character.usedCard.Add(ButtonClick.currentObj.GetComponent<StateCard>().numCard); //사용카드로 이동
                cntThrow -= 1;
                if (cntThrow <= 0) //카드를 전부다 던졌을때
                {
                    O.FF(trnViewCard); //뷰카드는 파괴
                    trnViewCard.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                    O.FF(StateCharacter.character.trnFrize); //카드 분류 종료
                    StateCharacter.character.SortCard(); //남은 카드 정렬
                }
                break;
            case ViewMode.Deck:
                // Deck mode puts the clicked card into the first inactive hand slot and rebuilds
                // its fields the same way as SetViewCard. It then removes one matching copy from
                // the character's lists.
                for (int i = 0; i < StateCharacter.character.trnCards.childCount; i++)
                {
                    if (!StateCharacter.character.trnCards.GetChild(i).gameObject.activeInHierarchy)
                    {
                        StateCard _stateCard = StateCharacter.character.trnCards.GetChild(i).GetComponent<StateCard>();
                        _stateCard.numCard = ButtonClick.currentObj.GetComponent<StateCard>().numCard;
                        _stateCard.isBurn = false;
                        if (_stateCard.numCard >= 200)
                        {
                            _stateCard.isBurn = true;
                            _stateCard.numCard -= 200;
                        }
                        _stateCard.infoFigure = new List<string>();
                        _stateCard.nameCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["name"];
                        _stateCard.costCard = (int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"];
                        _stateCard.infoCard = (string)Singleton.Instance.dbCards[_stateCard.numCard]["info"];
                        _stateCard.typeUse = (StateCard.UseTarget)((int)Singleton.Instance.dbCards[_stateCard.numCard]["target"]);
                        _stateCard.numCardImg = (int)Singleton.Instance.dbCards[_stateCard.numCard]["attribute"] + _stateCard.numCard / 51;
                        _stateCard.listSkill = new List<StateCard.Data>();
                        StateCard.Data _data = new StateCard.Data();
                        _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"];
                        _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub1"];
                        _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"];
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure1"] != string.Empty)
                        {
                            _stateCard.infoFigure.Add("#");
                        }
                        _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"];
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "AtkSec" ||
                                (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecPierc" ||
                                (string)Singleton.Instance.dbCards[_stateCard.numCard]["type1"] == "SecHp")
                        {
                            _stateCard.infoFigure.Add("!");
                        }
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub1"] != string.Empty)
                        {
                            _stateCard.infoFigure.Add("@");
                        }
                        _stateCard.listSkill.Add(_data);
                        if ((string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"] != string.Empty)
                        {
                            _stateCard.infoFigure.Add("&");
                            _data = new StateCard.Data();
                            _data.type = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type2"];
                            _data.typeSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["type_sub2"];
                            _data.figure = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure2"];
                            _data.figureSub = (string)Singleton.Instance.dbCards[_stateCard.numCard]["figure_sub2"];
                            _stateCard.listSkill.Add(_data);
                        }
                        if ((int)Singleton.Instance.dbCards[_stateCard.numCard]["cost"] == -1)
                        {
                            _stateCard.infoFigure.Add("$");
                        }
                        O.N(StateCharacter.character.trnCards.GetChild(i));

                        bool _check = false;
                        for (int j = 0; j < StateCharacter.character.currCard.Count; j++)
                        {
                            // Compares with % 200, so a burned entry such as 203 matches card 3.
                            // currCard is searched first and usedCard only when no match was found
                            // there, and at most one entry is removed.
                            if (StateCharacter.character.currCard[j] % 200 == _stateCard.numCard)
                            {
                                StateCharacter.character.currCard.RemoveAt(j);
                                _check = true;
                                break;
                            }
                        }
                        if (!_check)
                        {
                            for (int j = 0; j < StateCharacter.character.usedCard.Count; j++)
                            {
                                if (StateCharacter.character.usedCard[j] % 200 == _stateCard.numCard)
                                {
                                    StateCharacter.character.usedCard.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                        StateCharacter.character.SetCardCount();
                        // break ends the search at the first inactive slot, so one click adds one
                        // card. If no hand slot is inactive, no card is added, but cntThrow below
                        // still drops.
                        break;
                    }
                }
                O.FF(ButtonClick.currentObj);
                // When the pick count reaches 0, the same closing steps run as in Throw mode: view
                // O.FF, collider on, trnFrize O.FF and SortCard.
                cntThrow -= 1;
                if (cntThrow <= 0)
                {
                    O.FF(trnViewCard);
                    trnViewCard.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                    O.FF(StateCharacter.character.trnFrize);
                    StateCharacter.character.SortCard();
                }
                break;
        }
    }
    /// <summary>
    /// Button entry points for the view modes: ClickDeckView shows Curr, ClickDeckView1 Deck,
    /// ClickDeckView2 Throw and ClickDeckView3 Used.
    /// </summary>
    public void ClickDeckView()
    {
        SetViewCard(ViewMode.Curr);
    }
    public void ClickDeckView1()
    {
        SetViewCard(ViewMode.Deck);
    }

    public void ClickDeckView2 () {
        SetViewCard(ViewMode.Throw);
    }

    public void ClickDeckView3()
    {
        SetViewCard(ViewMode.Used);
    }

    /// <summary>
    /// Stops a pending WaitDeadCheck. This works because CheckMonster started it by its string
    /// name.
    /// </summary>
    public void OnDisable() {
        StopCoroutine("WaitDeadCheck");
    }

    /// <summary>
    /// Gives buff 126 with count cnt to one monster: the first active slot whose index is not num.
    /// With slots 0 and 1 active and num = 0, slot 1 gets it; if only slot num is active, no
    /// monster does.
    /// </summary>
    public void MovePosRelic (int cnt, int num) {
        Debug.Log("MovePos");
        Debug.Log(cnt);
        Debug.Log(num);
        for (int i = 0; i < trnMonsters.childCount; i++) {
            if (trnMonsters.GetChild(i).gameObject.activeInHierarchy && i != num) { //타겟이 아닌 몬스터
                Debug.Log(i);
                StartCoroutine(trnMonsters.GetChild(i).GetComponent<StateMonster>().AddBuff(126, cnt));
                break;
            }
        }
    }

    /// <summary>
    /// Ends the player's turn only during the character's turn and while at least one active
    /// monster still has currHP above 0.
    /// </summary>
    public void ClickEndTurnButton () {
        canEndTurn = false;

        for (int i = 0; i < trnMonsters.childCount; i++) {
            if (trnMonsters.GetChild(i).gameObject.activeInHierarchy && trnMonsters.GetChild(i).GetComponent<StateMonster>().currHP > 0) {
                canEndTurn = true;
            }
        }

        if (canEndTurn && isCharacterTurn) {
            EndTurn();
        }
    }

    /// <summary>
    /// Rewinds the turn button and starts the character's turn directly, without the banner and
    /// delays of SetTurn.
    /// </summary>
    public void StartTurn () {
        twnTurnButton.ResetToBeginning();
        trnCharacter.GetComponent<StateCharacter>().StartTurn();
    }

    /// <summary>
    /// Flips isCharacterTurn, and leaving the character's turn also starts ThrowCards. SetTurn then
    /// runs for whichever side now has the turn.
    /// </summary>
    public void EndTurn () {
        if (isCharacterTurn) {
            isCharacterTurn = false;
            StartCoroutine(trnCharacter.GetComponent<StateCharacter>().ThrowCards());
        } else {
            isCharacterTurn = true;
        }
        StartCoroutine(SetTurn());
    }

    /// <summary>
    /// Closes a finished fight. With cntBattle at 2 the next-battle tween plays, otherwise the end
    /// tween. Trace for a normal stage: 2, fight numMon1, down to 1, fight numMon2, down to 0,
    /// reward. Trace for a boss stage: 1, one fight, down to 0, reward.
    /// </summary>
    public void NextBattle () {
        O.FF(objBattleUI);

        if (cntBattle == 2) {
            twnNextBattle.PlayForward();
        } else {
            twnBattleEnd.PlayForward();
        }
        if (!isBoss) {
            // On non-boss stages, background layer 2 changes to the act's imgBacground4 picture
            // after each fight.
            trnBackground.GetChild(2).GetComponent<UI2DSprite>().sprite2D = imgBacground4[(int)Singleton.Instance.dbStage[numStage]["act"] - 1];
        }

        cntBattle -= 1;
        // A remaining fight restarts MoveCharcter, whose LoadMonsters now sees cntBattle 1 and
        // picks numMon2. At 0, GetReward pays out and EndBattle starts by name.
        if (cntBattle > 0) {
            MoveCharcter();
        } else {
            GetReward();
            O.FF(objBattleUI);
            StartCoroutine("EndBattle");
        }

        // SaveData runs on every call, after a middle fight as well as after the last one.
        Singleton.Instance.SaveData();
    }

    /// <summary>
    /// Switches the end-of-stage buttons, waits 2 s, then branches. Any currStage other than
    /// maxStage goes straight to objWinUI. Otherwise maxStage goes up by one, is written to the
    /// "MaxStage" key at once and quest counters rise.
    /// </summary>
    IEnumerator EndBattle () {
        O.N(btnNormal);
        O.FF(btnEpilogue);
        // On stage 35, O.FF runs on btnNormal child 2; on every other stage, O.N runs on it.
        if (Singleton.Instance.currStage == 35) {
            O.FF(btnNormal.GetChild(2));
        } else {
            O.N(btnNormal.GetChild(2));
        }

        yield return new WaitForSeconds(2f);

        // Only when currStage equals maxStage is maxStage raised, so replays of earlier stages
        // skip the quest counters and the memory panels.
        if (Singleton.Instance.currStage == Singleton.Instance.maxStage) {
            // On the final stage all three unique-quest counters are raised, and the epilogue
            // button replaces the normal one.
            if (Singleton.Instance.currStage == 35) {
                // 질 게임 끝
                PlayerPrefs.SetInt("Qunique" + 2, PlayerPrefs.GetInt("Qunique" + 2) + 1);
                PlayerPrefs.SetInt("Qunique" + 1, PlayerPrefs.GetInt("Qunique" + 1) + 1);
                PlayerPrefs.SetInt("Qunique" + 3, PlayerPrefs.GetInt("Qunique" + 3) + 1);
                // On stage 35, maxStage becomes 36 and the epilogue button is used in place of the
                // normal one.
                Singleton.Instance.maxStage += 1;
                PlayerPrefs.SetInt("MaxStage", Singleton.Instance.maxStage);
                O.FF(btnNormal);
                O.N(btnEpilogue);
                O.N(objWinUI);
            } else {
                // Each such clear below stage 35 raises Qunique2, disables the imgMemory_a
                // collider and appends a suffix to the stage's memory text.
                PlayerPrefs.SetInt("Qunique" + 2, PlayerPrefs.GetInt("Qunique" + 2) + 1);
                Singleton.Instance.imgMemory_a.GetComponent<BoxCollider2D> ().enabled = false;
                Singleton.Instance.maxStage += 1;
                PlayerPrefs.SetInt("MaxStage", Singleton.Instance.maxStage);
                txtMemory.text = (string)Singleton.Instance.dbStage[numStage]["memory"] + " 획득";

                // Boss stages other than 35 also raise Qunique1 and Qunique3, pick the label by
                // currStage / 5, and set savCountAngel to currStage / 5 + 1. Stage 15 gives case 3
                // and a count of 4, which is saved under "AngelCount".
                if ((Singleton.Instance.currStage % 5 == 0) && Singleton.Instance.currStage != 35) // core!!!
                {
                    PlayerPrefs.SetInt("Qunique" + 1, PlayerPrefs.GetInt("Qunique" + 1) + 1);
                    PlayerPrefs.SetInt("Qunique" + 3, PlayerPrefs.GetInt("Qunique" + 3) + 1);
                    switch (Singleton.Instance.currStage / 5)
                    {
                        case 1:
                            txtMemory2.text = "친절의 천사 획득";
                            break;
                        case 2:
                            txtMemory2.text = "인내의 천사 획득";
                            break;
                        case 3:
                            txtMemory2.text = "근면의 천사 획득";
                            break;
                        case 4:
                            txtMemory2.text = "자선의 천사 획득";
                            break;
                        case 5:
                            txtMemory2.text = "겸손의 천사 획득";
                            break;
                        case 6:
                            txtMemory2.text = "순결의 천사 획득";
                            break;
                    }
                    Singleton.Instance.savCountAngel = (Singleton.Instance.currStage / 5) + 1;
                    PlayerPrefs.SetInt("AngelCount", Singleton.Instance.savCountAngel);
                    O.N(objMemoryCore);
                } else {
                    O.N(objMemoryGeneral);
                }
            }
        } else {
            O.N(objWinUI);
        }
    }

    /// <summary>
    /// Opens the stage's memory through Singleton.ViewMemory with numMemory = currStage - 1, so
    /// stage 7 opens memory 6. It then sets isFirstBossClear for boss stages and runs O.FF on both
    /// memory panels.
    /// </summary>
    public void ClickMemory () {
        isFirstBossClear = false;
        Singleton.Instance.numMemory = Singleton.Instance.currStage - 1;
        Singleton.Instance.ViewMemory ();
        if (Singleton.Instance.currStage % 5 == 0) //조각 최초획득
        {
            isFirstBossClear = true;
        }
        O.FF(objMemoryCore);
        O.FF(objMemoryGeneral);
    }

    /// <summary>
    /// Coroutine of fades and lobby steps. After the first fade the effect's ButtonClick is
    /// triggered. After 3 s, O.FF runs on lobby children 0 to 6 and the six children of lobby child
    /// 7. Chapter views (maxStage - 2) / 5 and (maxStage - 1) / 5 are then switched in turn, and
    /// finally lobby child 7's button is clicked.
    /// </summary>
    public IEnumerator Upgrade()
    {
        O.N(eftUpgrade);
        yield return new WaitForSeconds(1.5f);
        Singleton.Instance.drcFade2.PlayForward();
        yield return new WaitForSeconds(0.6f);
        eftUpgrade.GetComponent<ButtonClick>().OnClick(); 
        Singleton.Instance.drcFade2.PlayReverse();

        yield return new WaitForSeconds(3f);

        Singleton.Instance.drcFade2.PlayForward();
        yield return new WaitForSeconds(0.4f);
        for (int i = 0; i < 6; i++)
        {
            O.FF(scnLobby.GetChild(7).GetChild(i));
        }
        for(int i = 0; i < 7; i++)
        {
            O.FF(scnLobby.GetChild(i));
        }
        O.N(scnLobby);
        O.FF(eftUpgrade);
        Singleton.Instance.drcFade2.PlayReverse();
        // With maxStage 6 (after stage 5 is first cleared), this uses child (6 - 2) / 5 = 0, then
        // child (6 - 1) / 5 = 1, and then child 1 - 1 = 0 of lobby child 7.
        O.N(scnLobby.GetChild((Singleton.Instance.maxStage - 2) / 5));

        yield return new WaitForSeconds(1f);
        Singleton.Instance.drcFade2.PlayForward();
        yield return new WaitForSeconds(0.3f);
        O.FF(scnLobby.GetChild((Singleton.Instance.maxStage - 2) / 5));
        O.N(scnLobby.GetChild((Singleton.Instance.maxStage - 1) / 5));
        Singleton.Instance.drcFade2.PlayReverse();
        yield return new WaitForSeconds(0.3f);
        O.N(scnLobby.GetChild(7).GetChild((Singleton.Instance.maxStage - 1) / 5 - 1));


        yield return new WaitForSeconds(1.5f);
        scnLobby.GetChild(7).GetComponent<ButtonClick>().OnClick();
    }

    /// <summary>
    /// Fills the info panel for a tapped image. isMonster selects whether the stats come from a
    /// StateMonster or from the StateCharacter. Both branches fill one buff row per entry and run
    /// O.FF on the spare rows before O.N on the whole panel.
    /// </summary>
    public void OnInfo(Transform trnImage, bool isMonster)
    {
        if (isMonster) //몬스터
        {
            O.FF(trnInfo.GetChild(0).GetChild(0));
            // The portrait copy is placed at the tapped image, raised by 50 local units. It takes
            // the image's sprite and size, and the size is also applied to its children 1 and 2.
            trnInfo.GetChild(0).position = trnImage.position;
            trnInfo.GetChild(0).localPosition += new Vector3(0, 50);
            trnInfo.GetChild(0).GetComponent<UI2DSprite>().sprite2D = trnImage.GetComponent<UI2DSprite>().sprite2D;
            trnInfo.GetChild(0).GetComponent<UI2DSprite>().width = trnImage.GetComponent<UI2DSprite>().width;
            trnInfo.GetChild(0).GetComponent<UI2DSprite>().height = trnImage.GetComponent<UI2DSprite>().height;
            trnInfo.GetChild(0).GetChild(1).GetComponent<UI2DSprite>().width = trnImage.GetComponent<UI2DSprite>().width;
            trnInfo.GetChild(0).GetChild(1).GetComponent<UI2DSprite>().height = trnImage.GetComponent<UI2DSprite>().height;
            trnInfo.GetChild(0).GetChild(2).GetComponent<UI2DSprite>().width = trnImage.GetComponent<UI2DSprite>().width;
            trnInfo.GetChild(0).GetChild(2).GetComponent<UI2DSprite>().height = trnImage.GetComponent<UI2DSprite>().height;

            trnInfo.GetChild(1).localPosition = new Vector3(-250, 0);
            // trnImage.parent.parent is the monster slot, since LoadMonsters puts the sprite on
            // slot child 0, child 0 and the StateMonster on the slot itself.
            StateMonster _stateMonster = trnImage.parent.parent.GetComponent<StateMonster>();
            trnInfo.GetChild(1).GetChild(0).GetComponent<UILabel>().text = _stateMonster.currHP + "/" + _stateMonster.maxHP;
            // The armor row is filled and given O.N only when currArmor is above 0; otherwise it
            // gets O.FF.
            if (_stateMonster.currArmor > 0) {
                trnInfo.GetChild(1).GetChild(1).GetComponent<UILabel>().text = _stateMonster.currArmor.ToString();
                O.N(trnInfo.GetChild(1).GetChild(1));
            } else {
                O.FF(trnInfo.GetChild(1).GetChild(1));
            }
            // Buff ids start at 100, so id 126, added by MovePosRelic, uses index 26 in imgBuff
            // and dbBuff. Rows past listBuff.Count get O.FF.
            for(int j = 0; j < trnInfo.GetChild(1).GetChild(2).childCount; j++)
            {
                if (_stateMonster.listBuff.Count > j)
                {
                    O.N(trnInfo.GetChild(1).GetChild(2).GetChild(j));
                    trnInfo.GetChild(1).GetChild(2).GetChild(j).GetComponent<UI2DSprite>().sprite2D = BattleData.Instance.imgBuff[_stateMonster.listBuff[j] - 100];
                    trnInfo.GetChild(1).GetChild(2).GetChild(j).GetChild(0).GetComponent<UILabel>().text = _stateMonster.listBuffcnt[j].ToString();
                    trnInfo.GetChild(1).GetChild(2).GetChild(j).GetChild(1).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[_stateMonster.listBuff[j] - 100]["info"];
                    trnInfo.GetChild(1).GetChild(2).GetChild(j).GetChild(2).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[_stateMonster.listBuff[j] - 100]["name"];
                }
                else
                {
                    O.FF(trnInfo.GetChild(1).GetChild(2).GetChild(j));
                }
            }
            O.N(trnInfo.GetChild(1).GetChild(3));
            trnInfo.GetChild(1).GetChild(3).GetComponent<UI2DSprite>().sprite2D = imgMonsterPattern[_stateMonster.nowPattern];
            // Pattern 0 gets one description text, and every other pattern value gets the other.
            trnInfo.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>().text = _stateMonster.nowPattern == 0 ? "자신의 차례에 해당 수치만큼 공격합니다" : "자신의 차례에 방어합니다.";
        }
        else //캐릭터
        {
            // The character branch uses a fixed panel position, a null sprite on the portrait copy
            // and fixed 256 by 256 sizes. Its StateCharacter sits on trnImage's direct parent,
            // while HP comes from the static currHP and maxHp.
            trnInfo.GetChild(0).localPosition = new Vector3(-448, 89);
            trnInfo.GetChild(0).GetComponent<UI2DSprite>().sprite2D = null;
            O.N(trnInfo.GetChild(0).GetChild(0));

            trnInfo.GetChild(1).localPosition = new Vector3(0, 0);
            StateCharacter _stateCharacter = trnImage.parent.GetComponent<StateCharacter>();
            trnInfo.GetChild(0).GetChild(1).GetComponent<UI2DSprite>().width = 256;
            trnInfo.GetChild(0).GetChild(1).GetComponent<UI2DSprite>().height = 256;
            trnInfo.GetChild(0).GetChild(2).GetComponent<UI2DSprite>().width = 256;
            trnInfo.GetChild(0).GetChild(2).GetComponent<UI2DSprite>().height = 256;

            trnInfo.GetChild(1).GetChild(0).GetComponent<UILabel>().text = StateCharacter.currHP + "/" + StateCharacter.maxHp;
            if (_stateCharacter.currArmor > 0) {
                trnInfo.GetChild(1).GetChild(1).GetComponent<UILabel>().text = _stateCharacter.currArmor.ToString();
                O.N(trnInfo.GetChild(1).GetChild(1));
            } else {
                O.FF(trnInfo.GetChild(1).GetChild(1));
            }
            for (int j = 0; j < trnInfo.GetChild(1).GetChild(2).childCount; j++) {
                if (_stateCharacter.listBuff.Count > j) {
                    O.N(trnInfo.GetChild(1).GetChild(2).GetChild(j));
                    trnInfo.GetChild(1).GetChild(2).GetChild(j).GetComponent<UI2DSprite>().sprite2D = BattleData.Instance.imgBuff[_stateCharacter.listBuff[j] - 100];
                    trnInfo.GetChild(1).GetChild(2).GetChild(j).GetChild(0).GetComponent<UILabel>().text = _stateCharacter.listBuffcnt[j].ToString();
                    trnInfo.GetChild(1).GetChild(2).GetChild(j).GetChild(1).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[_stateCharacter.listBuff[j] - 100]["info"];
                    trnInfo.GetChild(1).GetChild(2).GetChild(j).GetChild(2).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[_stateCharacter.listBuff[j] - 100]["name"];
                } else {
                    O.FF(trnInfo.GetChild(1).GetChild(2).GetChild(j));
                }
            }
            // The pattern row gets O.FF here, so only monsters fill it.
            O.FF(trnInfo.GetChild(1).GetChild(3));
        }



        O.N(trnInfo);
    }
}
