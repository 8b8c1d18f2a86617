/*
 * Exercises the battle screen end to end through the Play helpers. A test builds a battle for a
 * stage number, sometimes with a deck given as comma-separated card numbers, and passes it through
 * HeroTurn. It then acts with text commands that name objects by path (click, press, enter, exit,
 * release, call) or by calling and setting members directly. Results are read from UI widgets,
 * from static state on StateCharacter, BattleManager and TokenManager, from Singleton.Instance and
 * from PlayerPrefs. Timed behaviour is checked by waiting on a condition with Until or by running
 * the engine on.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class BattleTests
{
    [Fact]
    public void NormalStageSetsUpTwoFightsAndDrawsTheFirstHand()
    {
        // Stage 1 is a normal stage. Before HeroTurn the select panel is up and labelled for stage
        // 1. After it, two fights are queued and five cards sit in hand with five more in the draw
        // pile.
        BattleManager b = Battle(1);
        Assert.True(b.objSelect.activeSelf);
        Assert.Equal("기억의 조각 1", b.objSelect.transform.GetChild(3).GetComponent<UILabel>().text);
        HeroTurn(b);
        Assert.False(b.objSelect.activeSelf);
        Assert.Equal(2, Get<int>(b, "cntBattle"));
        Assert.Equal("bg1_0", b.trnBackground.GetChild(0).GetComponent<UI2DSprite>().sprite2D.name);
        Assert.Equal("Combat2", SoundManager.Instance.sndBGM.clip.name);
        Assert.Equal(5, Hand().Count);
        Assert.Equal(5, StateCharacter.character.currCard.Count);
        Assert.Equal("3", Go("Battle/CostLabel").GetComponent<UILabel>().text);
        Assert.Equal("70/70", Go("Battle/HP").GetComponent<UILabel>().text);
        StateMonster m = Alive(b)[0];
        int numMonster = BattleManager.numMonster;
        // A normal-stage monster's database HP is raised by a tenth and cut to an int. For
        // example, hp 45 gives (int)49.5 = 49, and current HP starts full.
        Assert.Equal((int)((int)Singleton.Instance.dbMonster[numMonster]["hp"] * 1.1f), m.maxHP);
        Assert.Equal(m.maxHP, m.currHP);
        // The monster group in use is tied to the database counter by index = 3 - counter: counter
        // 1 is sibling 2, and counter 3 is sibling 0.
        Assert.Equal((int)Singleton.Instance.dbMonster[numMonster]["counter"], 3 - b.trnMonsters.GetSiblingIndex());
    }

    [Fact]
    public void BossStageHasOneFightWithTheBossAndItsBuffs()
    {
        // Stage 5 is a boss stage. The select panel shows child 1 instead of child 0, there is a
        // single fight, trnMonsters is the boss group, and the second background layer stays
        // empty.
        BattleManager b = Battle(5);
        Assert.True(b.objSelect.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(b.objSelect.transform.GetChild(0).gameObject.activeSelf);
        HeroTurn(b);
        Assert.Equal(1, Get<int>(b, "cntBattle"));
        Assert.Same(b.trnBoss, b.trnMonsters);
        Assert.Equal("bg1_7", b.trnBackground.GetChild(0).GetComponent<UI2DSprite>().sprite2D.name);
        Assert.Null(b.trnBackground.GetChild(1).GetComponent<UI2DSprite>().sprite2D);
        Assert.Equal("Combat1", SoundManager.Instance.sndBGM.clip.name);
        StateMonster boss = Alive(b).Single();
        Assert.Equal(60, boss.maxHP);
        // The two buff lists run in parallel: buff 103 has count 3 and buff 104 has count 1.
        Assert.Equal(new[] { 103, 104 }, boss.listBuff);
        Assert.Equal(new[] { 3, 1 }, boss.listBuffcnt);
    }

    [Fact]
    public void EndTurnLetsMonstersActInOrderThenDealsANewHand()
    {
        BattleManager b = Battle(1);
        HeroTurn(b);
        var monsters = Alive(b);
        for (int i = 0; i < monsters.Count; i++)
        {
            monsters[i].nowPattern = 0;
            monsters[i].baseAtk = new[] { 1, 10, 20 }[i];
        }
        Cmd("click Battle/BattleUI/EndTurn");
        Assert.False(b.isCharacterTurn);
        Assert.Empty(Hand());
        Assert.Equal(5, StateCharacter.character.usedCard.Count);

        // Refused while it is not the hero's turn.
        Cmd("click Battle/BattleUI/EndTurn");
        Assert.False(b.isCharacterTurn);

        int hp = StateCharacter.currHP;
        int total = 0;
        for (int i = 0; i < monsters.Count; i++)
        {
            total += monsters[i].baseAtk;
            Until(() => StateCharacter.currHP == hp - total, 3);
        }
        // Cost is drained before the next turn, so reading 3 afterwards proves the new turn
        // refills it rather than keeping the old value.
        StateCharacter.currCost = 0;
        HeroTurn(b);
        Assert.Equal(hp - total, StateCharacter.currHP);
        Assert.Equal(5, Hand().Count);
        Assert.Equal(3, StateCharacter.currCost);
        Assert.Equal(0, StateCharacter.cntUseCardCurrTurn);
    }

    [Fact]
    public void DraggingACardOntoAMonsterDealsDamageAndSpendsCost()
    {
        // The deck holds only card 0, which removes 6 HP and spends 1 cost, 3 to 2. Pressing a
        // hand card shows the cursor with the targeting arrow and one lock-on mark per living
        // monster. The can-use mark stays hidden until the cursor is over a target.
        BattleManager b = Battle(1, "0,0,0,0,0,0");
        HeroTurn(b);
        StateMonster target = Alive(b)[0];
        Cmd("press Battle/Hand/0");
        CardCursor cursor = Go("Battle/Cursor").GetComponent<CardCursor>();
        Assert.True(cursor.gameObject.activeSelf);
        Assert.True(cursor.objArrow1.activeSelf);
        Assert.Equal(Alive(b).Count, Enumerable.Range(0, 3).Count(i => cursor.trnLockOn.GetChild(i).gameObject.activeSelf));
        Assert.False(cursor.objCanUse.activeSelf);

        // The path is built from the target's own objects. Entering it turns the lock-on at the
        // target's sibling index red and shows the can-use mark, and releasing then plays the
        // card.
        Cmd("enter Battle/Cursor Battle/Monsters/" + target.transform.parent.name + "/" + target.name);
        Assert.True(cursor.objCanUse.activeSelf);
        Assert.Equal(Color.red, cursor.trnLockOn.GetChild(target.transform.GetSiblingIndex()).GetComponent<UI2DSprite>().color);
        Cmd("release Battle/Hand/0");

        Assert.Equal(target.maxHP - 6, target.currHP);
        Assert.Equal(2, StateCharacter.currCost);
        // After the play the slot is hidden and the card number goes to the used pile. The
        // per-turn use count becomes 1, the throw effect starts, and the hand drops from 5 to 4.
        Assert.False(Go("Battle/Hand/0").activeSelf);
        Assert.False(cursor.gameObject.activeSelf);
        Assert.Equal(new[] { 0 }, StateCharacter.character.usedCard);
        Assert.Equal(1, StateCharacter.cntUseCardCurrTurn);
        Assert.True(EffectManager.Instance.eftThrow.gameObject.activeSelf);
        Assert.Equal(4, Hand().Count);
    }

    [Fact]
    public void HeroCardIsArmedOutsideTheHandAndAddsArmorWithTheRelicBonus()
    {
        // Card 2 targets the hero. Pressing it shows the second arrow, and over the hand it shows
        // card info instead. Leaving the hand arms it. With cntRelcDef at 10 it gives 15 armor for
        // 1 cost.
        BattleManager b = Battle(1, "2,2,2,2,2");
        HeroTurn(b);
        Singleton.Instance.cntRelcDef = 10;
        Cmd("press Battle/Hand/0");
        Assert.True(Go("Battle/Cursor/Arrow2").activeSelf);
        Cmd("enter Battle/Cursor Battle/Hand");
        Assert.True(Go("Battle/CardInfo").activeSelf);
        Cmd("exit Battle/Cursor Battle/Hand");
        Assert.True(Go("Battle/Cursor/CanUse").activeSelf);
        Cmd("release Battle/Hand/0");
        Assert.Equal(15, StateCharacter.character.currArmor);
        Assert.Equal(2, StateCharacter.currCost);
    }

    [Fact]
    public void UseCardRefusesUnplayableCostBlueAfterTurnTenAndTheTurnLimit()
    {
        BattleManager b = Battle(1, "0,5,6,0,0");
        HeroTurn(b);
        StateMonster target = Alive(b)[0];

        PlayCard(Slot(6), null); // cost -2
        Assert.Equal(3, StateCharacter.currCost);
        Assert.Equal(5, Hand().Count);

        // Each refusal below shows up as the hand staying at five: card 5 while blue cards are
        // blocked, then card 0 with no cost left.
        StateCharacter.cantUseBlue = true;
        PlayCard(Slot(5), target);
        Assert.Equal(5, Hand().Count);
        StateCharacter.cantUseBlue = false;

        StateCharacter.currCost = 0;
        PlayCard(Slot(0), target);
        Assert.Equal(target.maxHP, target.currHP);

        StateCharacter.currCost = 3;
        // At the per-turn card limit card 0 is refused again, and the cost of 3 is left untouched.
        StateCharacter.cntUseCardCurrTurn = StateCharacter.cntCardLimit;
        PlayCard(Slot(0), target);
        Assert.Equal(target.maxHP, target.currHP);
        Assert.Equal(3, StateCharacter.currCost);

        StateCharacter.cntUseCardCurrTurn = 0;
        // With every rule clear, card 5 lands: 8 damage, and the hand drops to four.
        PlayCard(Slot(5), target);
        Assert.Equal(target.maxHP - 8, target.currHP);
        Assert.Equal(4, Hand().Count);
    }

    [Fact]
    public void BlueRuleStartsOnTurnElevenAndAnAllCostCardSpendsEverything()
    {
        BattleManager b = Battle(1, "4,4,4,4,4");
        HeroTurn(b);
        // HeroTurn already started turn 1, so nine more StartTurn calls reach turn 10, where blue
        // cards are still allowed. The next call starts turn 11 and sets cantUseBlue.
        for (int i = 1; i < 10; i++) StateCharacter.character.StartTurn();
        Assert.False(StateCharacter.cantUseBlue);
        StateCharacter.character.StartTurn();
        Assert.True(StateCharacter.cantUseBlue);

        StateMonster target = Alive(b)[0];
        target.currArmor = 0;
        // Card 4 spends all remaining cost, so 3 becomes 0 and the cost label follows.
        PlayCard(Slot(4), target);
        Assert.Equal(0, StateCharacter.currCost);
        Assert.Equal("0", Go("Battle/CostLabel").GetComponent<UILabel>().text);
    }

    [Fact]
    public void KillingEveryMonsterLeadsToTheSecondFightThenRewardsAndUnlock()
    {
        BattleManager b = Battle(1);
        HeroTurn(b);
        // Damaged(9999) kills each monster at once. The fight count then goes from 2 to 1, and the
        // tears won so far show as x followed by the count.
        foreach (StateMonster m in Alive(b)) m.Damaged(9999);
        Until(() => Get<int>(b, "cntBattle") == 1);
        Assert.True(BattleManager.cntGetTear > 0);
        Assert.Equal("x" + BattleManager.cntGetTear, b.txtRewardTear[0].text);
        HeroTurn(b);

        // After the last fight the rewards are banked. Tears go into Singleton and PlayerPrefs,
        // savItem slot 1 takes the items and slot 0 the rares. MaxStage rises from 1 to 2, the
        // memory panel opens with the unlock mark on the normal button, and three quest flags are
        // set.
        Clear(b, 1);
        int tears = BattleManager.cntGetTear;
        Assert.Equal(tears, Singleton.Instance.cntTear);
        Assert.Equal(tears, PlayerPrefs.GetInt("Tear"));
        Assert.Equal(BattleManager.cntGetItem, Singleton.Instance.savItem[1]);
        Assert.Equal(BattleManager.cntGetRare, Singleton.Instance.savItem[0]);
        Assert.Equal(2, Singleton.Instance.maxStage);
        Assert.Equal(2, PlayerPrefs.GetInt("MaxStage"));
        Assert.Equal("기억의 조각 1 획득", b.txtMemory.text);
        Assert.True(b.objMemoryGeneral.activeSelf);
        Assert.True(b.btnNormal.GetChild(2).gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Qday1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Qnormal0"));
        Assert.Equal(1, PlayerPrefs.GetInt("Qunique2"));
    }

    [Fact]
    public void BossClearGivesAnAngelCoreAndARareReward()
    {
        BattleManager b = Battle(5);
        // MaxStage is raised to 5 first so that clearing stage 5 counts as a new clear. The boss
        // then gives one rare item, savCountAngel reads 2, and its own quest flags are set.
        PlayerPrefs.SetInt("MaxStage", 5);
        Singleton.Instance.maxStage = 5;
        Clear(b, 1);
        Assert.Equal(1, BattleManager.cntGetRare);
        Assert.Equal(1, Singleton.Instance.savItem[0]);
        Assert.Equal(2, Singleton.Instance.savCountAngel);
        Assert.Equal(2, PlayerPrefs.GetInt("AngelCount"));
        Assert.Equal("친절의 천사 획득", b.txtMemory2.text);
        Assert.True(b.objMemoryCore.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Qday2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Qnormal0"));
        Assert.Equal(1, PlayerPrefs.GetInt("Qunique1"));
    }

    [Fact]
    public void LastStageShowsTheEpilogueButtonAndAReplayOnlyTheWinPanel()
    {
        // Fresh prefs make stage 35 the newest. Clearing it raises MaxStage to 36 and shows the
        // epilogue button in place of Next, without its unlock mark. The win panel stays up and
        // quest flag Qnormal6 is set.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("Deck", "0,0,0,0,0");
        PlayerPrefs.SetInt("MaxStage", 35);
        Screens.Load("battle", 35);
        BattleManager b = Singleton.Instance.mngBattle;
        Clear(b, 1);
        Assert.Equal(36, PlayerPrefs.GetInt("MaxStage"));
        Assert.Equal(36, Singleton.Instance.maxStage);
        Assert.True(b.btnEpilogue.gameObject.activeSelf);
        Assert.False(b.btnNormal.gameObject.activeSelf);
        Assert.False(b.btnNormal.GetChild(2).gameObject.activeSelf);
        Assert.True(b.objWinUI.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Qnormal6"));

        // Replaying stage 1 while MaxStage is 3 leaves maxStage at 3 and shows the win panel but
        // no memory piece.
        PlayerPrefs.SetInt("MaxStage", 3);
        Screens.Load("battle", 1);
        b = Singleton.Instance.mngBattle;
        Clear(b, 2);
        Assert.True(b.objWinUI.activeSelf);
        Assert.Equal(3, Singleton.Instance.maxStage);
        Assert.False(b.objMemoryGeneral.activeSelf);
    }

    [Fact]
    public void DyingShowsTheDeadUiAndGemsOrAnAdRevive()
    {
        foreach (string pay in new[] { "jem", "ad" })
        {
            BattleManager b = Battle(1);
            HeroTurn(b);
            // With 1 HP and every monster on its attack pattern, the monsters' turn kills the
            // hero.
            StateCharacter.currHP = 1;
            foreach (StateMonster m in Alive(b)) m.nowPattern = 0;
            Cmd("click Battle/BattleUI/EndTurn");
            Until(() => b.objDeadUI.activeSelf, 3);
            // With 4 gems the revive only opens the price window and the hero stays dead. With 7
            // it goes through and 2 remain, so a gem revive costs 5. Both paths restore full HP,
            // close the dead panel and show btnRebirth1.
            if (pay == "jem")
            {
                Singleton.Instance.cntJem = 4;
                Cmd("click Battle/Dead/Revive/jem");
                Assert.True(Singleton.Instance.winPrice.activeSelf);
                Assert.True(b.objDeadUI.activeSelf);
                Singleton.Instance.cntJem = 7;
            }
            Cmd("click Battle/Dead/Revive/" + pay);
            if (pay == "jem") Assert.Equal("2", Singleton.Instance.txtJem.text);
            Assert.Equal(StateCharacter.maxHp, StateCharacter.currHP);
            Assert.False(b.objDeadUI.activeSelf);
            Assert.True(b.btnRebirth1.activeSelf);
        }
    }

    [Fact]
    public void ADeadHeroHoldsTheFightEndUntilRevived()
    {
        BattleManager b = Battle(1);
        HeroTurn(b);
        // The hero is at 0 HP when the last monster dies, so the fight count stays at 2 while the
        // dead panel is up. Only RebirthNeo lets the fight end and the count drop to 1.
        StateCharacter.currHP = 0;
        foreach (StateMonster m in Alive(b)) m.Damaged(9999);
        Until(() => b.objDeadUI.activeSelf, 3);
        Engine.Run(3);
        Assert.Equal(2, Get<int>(b, "cntBattle"));
        b.RebirthNeo();
        Until(() => Get<int>(b, "cntBattle") == 1, 1);
    }

    [Fact]
    public void NextStageSpendsATokenAndHidesItsPanelAndNoTokenDoesNothing()
    {
        BattleManager b = Battle(1);
        Clear(b, 2);
        Assert.True(b.objMemoryGeneral.activeSelf);
        // A fresh save holds 5 tokens. Next spends one, moves to stage 2, relabels the select
        // panel and hides the normal buttons and the memory panel.
        Assert.Equal(5, TokenManager.cntToken);
        Cmd("click Battle/Normal/Next");
        Assert.Equal(4, TokenManager.cntToken);
        Assert.Equal(2, Singleton.Instance.currStage);
        Assert.Equal("기억의 조각 2", b.objSelect.transform.GetChild(3).GetComponent<UILabel>().text);
        Assert.False(b.btnNormal.gameObject.activeSelf);
        Assert.False(b.objMemoryGeneral.activeSelf);

        Clear(b, 2);
        // With no tokens, Next leaves the stage at 2.
        TokenManager.cntToken = 0;
        Cmd("click Battle/Normal/Next");
        Assert.Equal(2, Singleton.Instance.currStage);
    }

    [Fact]
    public void CardViewsShowTheDrawPileSortedOrShuffledTheDeckAndTheUsedPile()
    {
        BattleManager b = Battle(1, "0,1,2,3,7,0,1,2,3,7");
        HeroTurn(b);
        var character = StateCharacter.character;
        // Draw slot 0 is set to 203, which Shown reads as burned card 3 (numCard plus 200 when
        // isBurn). Card numbers and burn state can then be compared as one array, and the burn
        // sprite and name label are checked on that view.
        character.currCard[0] = 203;
        character.usedCard.Add(1);
        Transform views = b.trnViewCard.GetChild(1);
        int[] Shown() => Enumerable.Range(0, views.childCount).Where(i => views.GetChild(i).gameObject.activeSelf)
            .Select(i => views.GetChild(i).GetComponent<StateCard>()).Select(c => c.isBurn ? c.numCard + 200 : c.numCard).ToArray();

        // With isViewSort set, the draw-pile view keeps currCard's exact order. Without it only
        // the same cards are required, so both sides are sorted before comparing.
        StateCharacter.isViewSort = true;
        Cmd("click Battle/BattleUI/ViewCurr");
        Assert.True(b.trnViewCard.gameObject.activeSelf);
        Assert.Equal(character.currCard, Shown());
        StateCard burned = views.GetChild(0).GetComponent<StateCard>();
        Assert.Equal(3, burned.numCard);
        Assert.True(burned.transform.GetChild(4).GetComponent<UI2DSprite>().enabled);
        Assert.Equal("난사", burned.transform.GetChild(2).GetComponent<UILabel>().text);
        Cmd("click Battle/ViewCard/Block");
        Assert.False(b.trnViewCard.gameObject.activeSelf);

        StateCharacter.isViewSort = false;
        Cmd("click Battle/BattleUI/ViewCurr");
        Assert.Equal(character.currCard.OrderBy(n => n), Shown().OrderBy(n => n));

        // The deck view shows the draw and used piles together and turns off child 0's collider.
        // The used view shows only the used pile.
        Cmd("click Battle/BattleUI/ViewDeck");
        Assert.Equal(character.currCard.Concat(character.usedCard).OrderBy(n => n), Shown().OrderBy(n => n));
        Assert.False(b.trnViewCard.GetChild(0).GetComponent<BoxCollider2D>().enabled);

        Cmd("click Battle/BattleUI/ViewUsed");
        Assert.Equal(new[] { 1 }, Shown());
    }

    [Fact]
    public void ThrowAndDeckPicksEndAfterTheirCount()
    {
        BattleManager b = Battle(1, "0,1,2,3,7,0,1,2,3,7");
        HeroTurn(b);
        var character = StateCharacter.character;
        O.N(character.trnFrize);
        // With cntThrow at 2 the throw view takes two picks. The first hides hand slot 1 and moves
        // its card to the used pile. The second closes the view, hides trnFrize, turns child 0's
        // collider back on and leaves three cards in hand.
        BattleManager.cntThrow = 2;
        Cmd("click Battle/BattleUI/ViewThrow");
        int thrown = character.trnCards.GetChild(1).GetComponent<StateCard>().numCard;
        Cmd("click Battle/ViewCard/Cards/1");
        Assert.False(character.trnCards.GetChild(1).gameObject.activeSelf);
        Assert.Equal(new[] { thrown }, character.usedCard);
        Assert.True(b.trnViewCard.gameObject.activeSelf);
        Cmd("click Battle/ViewCard/Cards/3");
        Assert.False(b.trnViewCard.gameObject.activeSelf);
        Assert.False(character.trnFrize.gameObject.activeSelf);
        Assert.True(b.trnViewCard.GetChild(0).GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(3, Hand().Count);

        // With cntThrow at 1, one pick from the deck view puts that card into the emptied hand
        // slot 1 and shrinks the draw pile by one.
        BattleManager.cntThrow = 1;
        Cmd("click Battle/BattleUI/ViewDeck");
        int picked = b.trnViewCard.GetChild(1).GetChild(0).GetComponent<StateCard>().numCard;
        int draw = character.currCard.Count;
        Cmd("click Battle/ViewCard/Cards/0");
        Assert.Equal(picked, character.trnCards.GetChild(1).GetComponent<StateCard>().numCard);
        Assert.True(character.trnCards.GetChild(1).gameObject.activeSelf);
        Assert.Equal(draw - 1, character.currCard.Count);
        Assert.False(b.trnViewCard.gameObject.activeSelf);
    }

    [Fact]
    public void InfoPanelShowsAMonsterOrTheHero()
    {
        BattleManager b = Battle(5);
        HeroTurn(b);
        StateMonster boss = Alive(b)[0];
        boss.currArmor = 4;
        // Info on the boss shows HP as current/max, armor 4, and the first buff's sprite and name.
        // The third buff row is hidden because the boss has two buffs, child 3 is shown, and the
        // frame sits at (0, 50).
        Cmd("call Battle BattleManager.OnInfo Battle/Monsters/Boss/0/Body/Image true");
        Transform panel = b.trnInfo.GetChild(1);
        Assert.True(b.trnInfo.gameObject.activeSelf);
        Assert.Equal(boss.currHP + "/" + boss.maxHP, panel.GetChild(0).GetComponent<UILabel>().text);
        Assert.Equal("4", panel.GetChild(1).GetComponent<UILabel>().text);
        Assert.Equal("buff3", panel.GetChild(2).GetChild(0).GetComponent<UI2DSprite>().sprite2D.name);
        Assert.Equal("재생", panel.GetChild(2).GetChild(0).GetChild(2).GetComponent<UILabel>().text);
        Assert.False(panel.GetChild(2).GetChild(2).gameObject.activeSelf);
        Assert.True(panel.GetChild(3).gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 50), b.trnInfo.GetChild(0).localPosition);

        // For the hero, the armor label and child 3 are hidden and the image is 256 wide.
        Cmd("call Battle BattleManager.OnInfo Battle/Hero/Image false");
        Assert.Equal("70/70", panel.GetChild(0).GetComponent<UILabel>().text);
        Assert.False(panel.GetChild(1).gameObject.activeSelf);
        Assert.False(panel.GetChild(3).gameObject.activeSelf);
        Assert.Equal(256, b.trnInfo.GetChild(0).GetChild(1).GetComponent<UI2DSprite>().width);
    }

    [Fact]
    public void MemoryButtonShowsTheStagesMemory()
    {
        BattleManager b = Battle(5);
        O.N(b.objMemoryCore);
        // On stage 5 the memory button selects memory 4, marks the first boss clear, shows the
        // image with its collider on and hides the button. Clicking Game/Memory hides the image
        // again.
        Cmd("click Battle/MemoryCore");
        Assert.Equal(4, Singleton.Instance.numMemory);
        Assert.True(b.isFirstBossClear);
        UI2DSprite memory = Singleton.Instance.imgMemory_a;
        Assert.True(memory.gameObject.activeSelf);
        Assert.Equal("memory4", memory.sprite2D.name);
        Assert.True(memory.GetComponent<BoxCollider2D>().enabled);
        Assert.False(b.objMemoryCore.activeSelf);
        Cmd("click Game/Memory");
        Assert.False(memory.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradeMovesTheLobbyToTheNewActAndMovePosRelicBuffsAnotherMonster()
    {
        BattleManager b = Battle(1);
        // With maxStage 11 the upgrade effect plays. Once it ends, the lobby shows child 2 instead
        // of child 1 and marks child 1 under lobby child 7.
        Singleton.Instance.maxStage = 11;
        Cmd("call Battle BattleManager.Upgrade");
        Assert.True(b.eftUpgrade.gameObject.activeSelf);
        Engine.Run(10);
        Assert.False(b.eftUpgrade.gameObject.activeSelf);
        Assert.True(b.scnLobby.gameObject.activeSelf);
        Assert.False(b.scnLobby.GetChild(1).gameObject.activeSelf);
        Assert.True(b.scnLobby.GetChild(2).gameObject.activeSelf);
        Assert.True(b.scnLobby.GetChild(7).GetChild(1).gameObject.activeSelf);

        HeroTurn(b);
        var monsters = Alive(b);
        // MovePosRelic with 2 0 leaves monster 0 without buff 126 and a second monster, if any,
        // with it at count 2. The call with 1 5 puts it on monster 0 at count 1.
        Cmd("call Battle BattleManager.MovePosRelic 2 0");
        Assert.DoesNotContain(126, monsters[0].listBuff);
        if (monsters.Count > 1) Assert.Equal(2, monsters[1].listBuffcnt[monsters[1].listBuff.IndexOf(126)]);
        Cmd("call Battle BattleManager.MovePosRelic 1 5");
        Assert.Equal(1, monsters[0].listBuffcnt[monsters[0].listBuff.IndexOf(126)]);
    }

    [Fact]
    public void RelicsTwentyFiveAndTwentySixWeightTheElitePicks()
    {
        BattleManager b = Battle(1);
        bool Elite(int n) => (string)Singleton.Instance.dbMonster[n]["type"] == "elite";
        int ElitePicks()
        {
            int count = 0;
            // Only the first step of SetStage runs, which is enough to fill numMon1 and numMon2,
            // so 200 runs give 400 picks. Relic 26 in two slots removes elites entirely, and relic
            // 25 must beat the unmodified count, a random comparison.
            for (int i = 0; i < 200; i++)
            {
                b.SetStage().MoveNext();
                count += (Elite(Get<int>(b, "numMon1")) ? 1 : 0) + (Elite(Get<int>(b, "numMon2")) ? 1 : 0);
            }
            return count;
        }
        int normal = ElitePicks();
        Singleton.Instance.savEquipRelic[0] = 26;
        Singleton.Instance.savEquipRelic[3] = 26;
        Assert.Equal(0, ElitePicks());
        Singleton.Instance.savEquipRelic[0] = 25;
        Singleton.Instance.savEquipRelic[3] = 25;
        Assert.True(ElitePicks() > normal);
    }

    [Fact]
    public void MonsterPatternsRunFixedFirstThenRandom()
    {
        BattleManager b = Battle(5);
        HeroTurn(b);
        StateMonster boss = Alive(b)[0]; // fixed 0,1 then random from {0}
        Assert.Equal(0, boss.nowPattern);
        // Pattern 0 hits the hero for baseAtk and pattern 1 gives the boss baseDef armor; each
        // StartTurn moves nowPattern on.
        boss.StartTurn();
        Assert.Equal(StateCharacter.maxHp - boss.baseAtk, StateCharacter.currHP);
        Assert.Equal(1, boss.nowPattern);
        boss.StartTurn();
        Assert.Equal(boss.baseDef, boss.currArmor);
        Assert.Equal(0, boss.nowPattern);
        boss.StartTurn();
        Assert.Equal(0, boss.nowPattern);
        // Clearing isCharacterTurn by hand must still lead back to the hero's turn.
        b.isCharacterTurn = false;
        Until(() => b.isCharacterTurn, 1);
    }

    [Fact]
    public void ArmorTakesDamageFirstUnlessPiercing()
    {
        BattleManager b = Battle(1);
        HeroTurn(b);
        var hero = StateCharacter.character;
        // Armor takes hits first: 5 armor and 3 damage leave 2 armor, then a 4-point hit uses
        // those 2 and costs 2 HP, 70 to 68. A piercing hit with burn damage skips armor, 68 to 65,
        // and both flags reset after that one hit.
        hero.currArmor = 5;
        hero.Damaged(3);
        Assert.Equal(2, hero.currArmor);
        Assert.Equal(70, StateCharacter.currHP);
        hero.Damaged(4);
        Assert.Equal(0, hero.currArmor);
        Assert.Equal(68, StateCharacter.currHP);
        hero.currArmor = 5;
        hero.isPiercDamage = true;
        StateCharacter.isburnDmg = true;
        hero.Damaged(3);
        Assert.Equal(5, hero.currArmor);
        Assert.Equal(65, StateCharacter.currHP);
        Assert.False(hero.isPiercDamage);
        Assert.False(StateCharacter.isburnDmg);

        // Monsters follow the same order: a 3-point hit takes 3 of 5 armor, then a 4-point hit
        // costs 2 HP.
        StateMonster m = Alive(b)[0];
        m.currArmor = 5;
        m.Damaged(3);
        Assert.Equal(2, m.currArmor);
        Assert.Equal(m.maxHP, m.currHP);
        m.Damaged(4);
        Assert.Equal(m.maxHP - 2, m.currHP);
    }

    [Fact]
    public void SavedStateIsReadBackAndANewSaveHasItsStartValues()
    {
        BattleManager b = Battle(1);
        Singleton s = Singleton.Instance;
        // A new save starts with eight card counts of 2, fourteen empty relic slots (-1) and
        // MaxStage 1.
        Assert.Equal(new[] { 2, 2, 2, 2, 2, 2, 2, 2 }, s.savCountCards);
        Assert.Equal(Enumerable.Repeat(-1, 14), s.savEquipRelic);
        Assert.Equal(1, s.maxStage);
        s.cntJem = 7;
        s.cntTear = 3;
        s.savItem[2] = 4;
        s.savCountCards[1] = 0;
        s.cntRelcHP = 10;
        TokenManager.cntToken = 2;
        s.SaveData();

        // Reloading the screen reads the save back. With cntRelcHP at 10, the hero's max HP shows
        // as 80, against 70 without it.
        Screens.Load("battle", 1);
        s = Singleton.Instance;
        Assert.Equal(7, s.cntJem);
        Assert.Equal(3, s.cntTear);
        Assert.Equal(4, s.savItem[2]);
        Assert.Equal(0, s.savCountCards[1]);
        Assert.Equal(2, TokenManager.cntToken);
        Assert.Equal(new[] { 0, 0, 1, 1, 2, 2, 3, 3, 7, 7 }, DeckManager.currDeck);
        HeroTurn(Singleton.Instance.mngBattle);
        Assert.Equal(80, StateCharacter.maxHp);
    }

    [Fact]
    public void HeroRunsIntoTheFightThenStandsIdle()
    {
        BattleManager b = Battle(1);
        Animator animator = StateCharacter.character.GetComponent<Animator>();
        // The hero's animator passes through Run before settling on Idle.
        Until(() => animator.state == "Run", 8);
        Until(() => animator.state == "Idle", 1);
    }
}
