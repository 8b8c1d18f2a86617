using System.Linq;
using NAsoft_HTE;
using UnityEngine;
using Xunit;
using static Play;

public class ScreenTests
{
    private static void DragToDeck(string slot)
    {
        Cmd("press Deck/Page/" + slot);
        // One frame between press and release makes this a held drag. Without it, the later tap
        // check shows that nothing would be added.
        Engine.Frame();
        Cmd("drag Deck/Page/" + slot + " 0 -200");
        Cmd("enter Deck/Cursor Deck/DeckList");
        // The release goes to the pressed page slot, not the deck list. The drop counts because
        // the cursor entered the deck list first.
        Cmd("release Deck/Page/" + slot);
    }

    [Fact]
    public void DeckCardDraggedOntoTheDeckIsAddedOnceAndSavedAndClickRemovesIt()
    {
        Screen("deck");
        // Card 1 starts with two copies outside the deck. Adding one copy lowers savCountCards[1]
        // and the label to x1.
        Assert.Equal("x2", Go("Deck/Page/1/Count").GetComponent<UILabel>().text);
        Assert.Equal("모든 적에게 # 피해", Go("Deck/Page/1/Info").GetComponent<UILabel>().text);
        DragToDeck("1");
        Assert.Equal(new[] { 1 }, DeckManager.currDeck);
        Assert.Equal(1, Singleton.Instance.savCountCards[1]);
        Assert.Equal("x1", Go("Deck/Page/1/Count").GetComponent<UILabel>().text);
        Assert.Equal("휩쓸기", Go("Deck/DeckList/1/Name").GetComponent<UILabel>().text);
        Assert.Equal("border9", Go("Deck/DeckList/1/Border").GetComponent<UI2DSprite>().sprite2D.name);
        // The saved deck uses the same comma-separated form as Play.Battle's default deck. With a
        // single card it is just "1".
        Assert.Equal("1", PlayerPrefs.GetString("Deck"));
        Assert.False(Go("Deck/Cursor").activeSelf);

        // A tap right after a drop (press and release in one frame) adds nothing.
        Cmd("press Deck/Page/2");
        Cmd("release Deck/Page/2");
        Assert.Equal(new[] { 1 }, DeckManager.currDeck);

        // Released away from the deck: nothing is added.
        Cmd("press Deck/Page/1");
        Engine.Frame();
        // While a card is held, the cursor slot shows that card's cost.
        Assert.Equal("2", Go("Deck/Cursor/Slot/Cost").GetComponent<UILabel>().text);
        Cmd("release Deck/Page/1");
        Assert.Single(DeckManager.currDeck);

        // Screens.Load is used instead of Screen so PlayerPrefs is kept and the deck is read back
        // from the save.
        Screens.Load("deck");
        Assert.Equal(new[] { 1 }, DeckManager.currDeck);
        Assert.Equal(1, Singleton.Instance.savCountCards[1]);
        Cmd("click Deck/DeckList/1");
        Assert.Empty(DeckManager.currDeck);
        // Clicking a deck entry removes it and returns the copy, so the count goes from 1 back to
        // 2.
        Assert.Equal(2, Singleton.Instance.savCountCards[1]);
        Assert.False(Go("Deck/DeckList/1").activeSelf);
    }

    [Fact]
    public void FullDeckOrNoCopiesLeftAddsNothing()
    {
        Screen("deck");
        // With no copies left, a held press never shows the cursor, so there is nothing to drop.
        Singleton.Instance.savCountCards[4] = 0;
        Cmd("press Deck/Page/4");
        Engine.Frame();
        Assert.False(Go("Deck/Cursor").activeSelf);
        Cmd("release Deck/Page/4");
        Assert.Empty(DeckManager.currDeck);

        // A deck filled directly to 20 refuses the drag. The count and card 2's copies (still 2)
        // are both unchanged.
        DeckManager.currDeck.AddRange(Enumerable.Repeat(0, 20));
        DragToDeck("2");
        Assert.Equal(20, DeckManager.currDeck.Count);
        Assert.Equal(2, Singleton.Instance.savCountCards[2]);
    }

    [Fact]
    public void RelicDroppedOnASlotIsEquippedSavedAndAddsItsBonusButNotOnUnlock()
    {
        Screen("relic");
        Cmd("press Relic/List/22");
        // A press held for 0.2 s opens the relic info panel. The quick press further down shows
        // none.
        Engine.Run(0.2f);
        AngelManager a = AngelManager.Instance;
        Assert.True(a.objArtifactInfo.activeSelf);
        Assert.Equal("불가사리", a.txtArtifactName.text);
        Assert.True(a.objCursor.activeSelf);
        Cmd("drag Relic/List/22 30 40");
        // The cursor's local position follows the drag offset.
        Assert.Equal(new Vector3(30, 40), a.objCursor.transform.localPosition);
        Cmd("enter Relic/Cursor Relic/Slots/0");
        Cmd("release Relic/List/22");
        Assert.Equal("relic22", Go("Relic/Slots/0").GetComponent<UI2DSprite>().sprite2D.name);
        Assert.Equal(22, Singleton.Instance.savEquipRelic[0]);
        // Equipping relic 22 in slot 0 sets the attack bonus to 10, and the label shows it too.
        Assert.Equal(10f, Singleton.Instance.cntRelcAtk);
        Assert.Equal("10", a.txtRelcAtk.text);
        Assert.False(a.objCursor.activeSelf);
        Assert.False(ControlArtifact.isOnSlot);

        // Another relic in its slot takes the bonus away, and 22 back gives it once.
        foreach (string relic in new[] { "23", "22" })
        {
            Cmd("press Relic/List/" + relic);
            Engine.Run(0.2f);
            Cmd("enter Relic/Cursor Relic/Slots/0");
            Cmd("release Relic/List/" + relic);
        }
        // Attack stays at 10 rather than 20 after the swap-out and back, and defence is 0 once 22
        // replaces 23.
        Assert.Equal(10f, Singleton.Instance.cntRelcAtk);
        Assert.Equal(0f, Singleton.Instance.cntRelcDef);

        Cmd("press Relic/List/23");
        Engine.Run(0.2f);
        // Dropping on the unlock slot equips nothing. Slot 1 stays -1, no defence bonus is added
        // and no sprite is set.
        Cmd("enter Relic/Cursor Relic/Slots/Unlock");
        Cmd("release Relic/List/23");
        Assert.Equal(-1, Singleton.Instance.savEquipRelic[1]);
        Assert.Equal(0f, Singleton.Instance.cntRelcDef);
        Assert.Null(Go("Relic/Slots/Unlock").GetComponent<UI2DSprite>().sprite2D);

        // A quick press shows no info.
        Cmd("press Relic/List/24");
        Cmd("release Relic/List/24");
        Engine.Run(0.2f);
        Assert.False(a.objArtifactInfo.activeSelf);

        // The data is saved explicitly before the reload, which then checks that the slot sprite
        // and bonus label come back from the save.
        Singleton.Instance.SaveData();
        Screens.Load("relic");
        Assert.Equal(22, Singleton.Instance.savEquipRelic[0]);
        Assert.Equal("relic22", Go("Relic/Slots/0").GetComponent<UI2DSprite>().sprite2D.name);
        Assert.Equal("10", AngelManager.Instance.txtRelcAtk.text);
    }

    [Fact]
    public void PrologueTypesItsLinesAndHandsBackAtTheEnd()
    {
        GameObject root = Screen("prolog");
        UILabel text = root.GetComponent<SinarioManager>().text;
        // Loading the prologue records it in PlayerPrefs right away and starts with sound effects
        // muted.
        Assert.Equal(1, PlayerPrefs.GetInt("Prolog"));
        Assert.Equal(0f, SoundManager.Instance.sndSFX.volume);
        Engine.Run(0.5f);
        Assert.Equal("기억이 흐려진다", text.text);
        Until(() => text.text == "여긴 어디지?", 15);
        // Once this later child of the scene is shown, the sound-effect volume is back at 0.7.
        Until(() => root.transform.GetChild(1).GetChild(0).GetChild(6).gameObject.activeInHierarchy, 60);
        Assert.Equal(0.7f, SoundManager.Instance.sndSFX.volume);
        // At the end the prologue deactivates its own root and clears the text.
        Until(() => !root.activeSelf, 60);
        Assert.Equal(string.Empty, text.text);
    }

    [Fact]
    public void EpilogueWaitsForThePresentThenShowsTheLastMemoryToTheEnd()
    {
        GameObject root = Screen("epilogue");
        Assert.Equal(1, PlayerPrefs.GetInt("Epilogue"));
        Transform present = root.transform.GetChild(0).GetChild(3);
        Until(() => present.gameObject.activeSelf, 80);
        Assert.Equal("memory0", root.transform.GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D.name);
        Assert.Equal("memory1", root.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D.name);
        // Five more seconds without a click still leave the memory image hidden, so the sequence
        // waits on the present.
        Engine.Run(5);
        Assert.False(Singleton.Instance.imgMemory_a.gameObject.activeSelf);

        Cmd("click Epilogue/0/Present");
        Until(() => Singleton.Instance.imgMemory_a.gameObject.activeSelf, 1);
        Assert.False(present.gameObject.activeSelf);
        Assert.Equal("memory34", Singleton.Instance.imgMemory_a.sprite2D.name);
        // The memory image is shown with its collider disabled. It then hides by itself within 40
        // s, and the music changes to Story2.
        Assert.False(Singleton.Instance.imgMemory_a.GetComponent<BoxCollider2D>().enabled);
        Until(() => !Singleton.Instance.imgMemory_a.gameObject.activeSelf, 40);
        Assert.Equal("Story2", SoundManager.Instance.sndBGM.clip.name);
        Until(() => root.transform.GetChild(2).GetChild(0).gameObject.activeSelf, 150);
    }

    [Fact]
    public void ButtonClickTogglesSetsAndRunsItsDelegates()
    {
        GameObject root = Screen("epilogue");
        GameObject on = Screens.Obj(root.transform, "On");
        GameObject off = Screens.Obj(root.transform, "Off");
        off.SetActive(false);
        GameObject button = Screens.Obj(root.transform, "Button", typeof(ButtonClick));
        ButtonClick click = button.GetComponent<ButtonClick>();
        // A Data with only a target toggles it on each click.
        click.GameObject.Add(new ButtonClick.Data { target = on });
        // With onoff false, the target is set to state on every click, so off stays active after
        // both clicks.
        click.GameObject.Add(new ButtonClick.Data { target = off, onoff = false, state = true });
        // A Data with no target must not break the click.
        click.GameObject.Add(new ButtonClick.Data());
        // The delegate calls SinarioManager.ClickPresent, whose effect is seen in the private
        // isClick field read by reflection.
        click.Component.Add(new EventDelegate(root.GetComponent<SinarioManager>(), "ClickPresent"));
        Cmd("click Epilogue/Button");
        Assert.False(on.activeSelf);
        Assert.True(off.activeSelf);
        Assert.True(Get<bool>(root.GetComponent<SinarioManager>(), "isClick"));
        // After a click, ButtonClick.current holds the button's name and currentObj holds its
        // object.
        Assert.Equal("Button", ButtonClick.current);
        Assert.Same(button, ButtonClick.currentObj);
        Cmd("click Epilogue/Button");
        Assert.True(on.activeSelf);
        Assert.True(off.activeSelf);

        // Without Button_Check it runs when enabled, not on click.
        button.SetActive(false);
        // With Button_Check off, the actions run on enable, so re-enabling toggles on to false and
        // a later click changes nothing.
        click.Button_Check = false;
        button.SetActive(true);
        Assert.False(on.activeSelf);
        Cmd("click Epilogue/Button");
        Assert.False(on.activeSelf);
    }

    [Fact]
    public void ButtonPressGreysOrSwapsTheSpriteWhileHeld()
    {
        GameObject root = Screen("deck");
        GameObject button = Screens.Obj(root.transform, "Button", typeof(UI2DSprite), typeof(ButtonPress));
        UI2DSprite sprite = button.GetComponent<UI2DSprite>();
        sprite.sprite2D = new Sprite { name = "up" };
        Engine.Frame();
        Cmd("press Deck/Button");
        // With no imgAfter set, pressing greys the sprite and releasing turns it white again.
        Assert.Equal(Color.gray, sprite.color);
        Cmd("release Deck/Button");
        Assert.Equal(Color.white, sprite.color);

        // With imgAfter set, pressing swaps in that sprite and releasing restores the original
        // one.
        button.GetComponent<ButtonPress>().imgAfter = new Sprite { name = "down" };
        Cmd("press Deck/Button");
        Assert.Equal("down", sprite.sprite2D.name);
        Cmd("release Deck/Button");
        Assert.Equal("up", sprite.sprite2D.name);
    }

    [Fact]
    public void ButtonSoundAndChangeBgmPlayTheirClips()
    {
        GameObject root = Screen("deck");
        GameObject button = Screens.Obj(root.transform, "Button");
        // The components are added while the button is inactive, so SetActive(true) runs their
        // enable handling.
        button.SetActive(false);
        ButtonSound sound = button.AddComponent<ButtonSound>();
        sound.sndClick = SoundManager.sfx.Attack2;
        sound.sndPress = SoundManager.sfx.Fire1;
        sound.sndEnable = SoundManager.sfx.Text1;
        // Each played clip prints "♪" and its name. Enable, click and press play their own clips,
        // and release prints nothing.
        Assert.Contains("♪ Text1", Sounds(() => button.SetActive(true)));
        Assert.Contains("♪ Attack2", Sounds(() => Cmd("click Deck/Button")));
        Assert.Contains("♪ Fire1", Sounds(() => Cmd("press Deck/Button")));
        Assert.Equal(string.Empty, Sounds(() => Cmd("release Deck/Button")));

        button.SetActive(false);
        // ChangeBGM switches the background music to its listBGM when the object is enabled.
        button.AddComponent<ChangeBGM>().listBGM = SoundManager.bgm.Story2;
        button.SetActive(true);
        Assert.Equal("Story2", SoundManager.Instance.sndBGM.clip.name);
    }

    [Fact]
    public void CharacterStatInstanceIsTheHerosAndFoundOnlyWhenOneIsActive()
    {
        Screen("deck");
        // With no CharacterStat active on the deck screen, Instance returns null and prints a
        // message.
        Assert.Contains("There's no active StatusClass Object", Sounds(() => Assert.Null(CharacterStat.Instance)));
        Battle(1);
        // In battle, Instance is the hero's own component.
        Assert.Same(Go("Battle/Hero").GetComponent<CharacterStat>(), CharacterStat.Instance);
    }
}
