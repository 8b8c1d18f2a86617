// The host's part: builds each screen as its scene would hold it, with the game's real components,
// the child layout the scripts index, their fields wired and blank placeholder sprites and clips.
using System;
using System.Collections.Generic;
using System.Linq;
using NAsoft_HTE;
using UnityEngine;

/// <summary>
/// Each screen is built under two roots that start inactive: "Game" holds the shared objects and
/// the second root is named after the screen. All fields are wired before the roots are switched
/// on, so components find their references ready when they wake.
/// </summary>
public static class Screens
{
    /// <summary>
    /// Main validates the first argument against these names, and Load switches on the same
    /// strings.
    /// </summary>
    public static readonly string[] Names = { "battle", "deck", "relic", "prolog", "epilogue" };

    /// <summary>Forgets the last screen, builds the "Game" root and the screen's root, and starts them.</summary>
    public static GameObject Load(string screen, int stage = 1)
    {
        Engine.Reset();
        GameObject game = Root("Game");
        Singleton s = Common(game.transform);
        // currStage is set while everything is still inactive, so screen code that runs on
        // activation already sees the chosen stage.
        s.currStage = stage;
        // The root's name is the screen name with its first letter capitalised; "battle" gives
        // "Battle".
        GameObject root = Root(char.ToUpper(screen[0]) + screen.Substring(1));
        // Each builder returns its manager, which is stored on the Singleton so other scripts
        // reach it through Singleton.Instance. The two scenario screens store nothing.
        switch (screen)
        {
            case "battle": s.mngBattle = Battle(root); break;
            case "deck": s.mngDeck = Deck(root); break;
            case "relic": s.mngAngel = Relic(root); break;
            case "prolog": Sinario(root, SinarioManager.Sinario.Prolog); break;
            case "epilogue": Sinario(root, SinarioManager.Sinario.Epilogue); break;
            default: throw new ArgumentException("unknown screen " + screen);
        }
        // Game is switched on first, so the Singleton, sound and effect objects set their
        // instances before the screen's own scripts run.
        game.SetActive(true);
        root.SetActive(true);
        // Engine.Frame is run once so the first command meets a screen that has already had a
        // frame.
        Engine.Frame();
        return root;
    }

    /// <summary>
    /// Roots start inactive, so components added under them do not wake until Load activates the
    /// root.
    /// </summary>
    private static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Created children are active themselves but only wake once every ancestor is active.
    /// Components are added in the given order.
    /// </summary>
    public static GameObject Obj(Transform parent, string name, params Type[] types)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        foreach (Type type in types) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// Returns the same object so the hiding can wrap a builder call inline.
    /// </summary>
    private static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// T is added first, then the extra types, and the T component is returned.
    /// </summary>
    private static T Add<T>(Transform parent, string name, params Type[] more) where T : Component
        => (T)Obj(parent, name, more.Prepend(typeof(T)).ToArray()).GetComponent(typeof(T));

    private static UILabel Label(Transform parent, string name) => Add<UILabel>(parent, name);
    private static UI2DSprite Image(Transform parent, string name) => Add<UI2DSprite>(parent, name);

    /// <summary>
    /// Tweens start disabled with a half-second duration, so they move only once a script enables
    /// or plays them.
    /// </summary>
    private static T Tween<T>(Transform parent, string name, params Type[] more) where T : UITweener
    {
        T tween = Add<T>(parent, name, more);
        tween.enabled = false;
        tween.duration = 0.5f;
        return tween;
    }

    /// <summary>
    /// Makes blank sprites named by index; Sprites("buff", 3) gives buff0, buff1 and buff2. The
    /// count sets the length that scripts can index.
    /// </summary>
    private static Sprite[] Sprites(string name, int count)
        => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    /// <summary>
    /// A null target adds no click delegate. Otherwise the delegate calls the named method on the
    /// target.
    /// </summary>
    private static ButtonClick Button(Transform parent, string name, MonoBehaviour target, string method, params Type[] more)
    {
        ButtonClick button = Add<ButtonClick>(parent, name, more);
        if (target != null) button.Component.Add(new EventDelegate(target, method));
        return button;
    }

    /// <summary>Border, icon, cost, name, info and burn marker: the card look StateCard and ControlCard index.</summary>
    private static GameObject Card(Transform parent, string name, params Type[] more)
    {
        // The card's own UI2DSprite is the border. The child order matters because scripts read
        // these children by GetChild index, so inserting a child shifts every later one.
        GameObject card = Obj(parent, name, more.Prepend(typeof(UI2DSprite)).ToArray());
        Image(card.transform, "Icon");
        Label(card.transform, "Cost");
        Label(card.transform, "Name");
        Label(card.transform, "Info");
        Image(card.transform, "Burn");
        return card;
    }

    /// <summary>Border, icon, cost, name and the two block marks: the deck slot look.</summary>
    private static GameObject Slot(Transform parent, string name, params Type[] more)
    {
        // The child indices match DeckManager.LoadDecks: 0 Border, 1 Icon, 2 Cost, 3 Name and 4
        // Mark, whose two marks start hidden.
        GameObject slot = Obj(parent, name, more);
        Image(slot.transform, "Border");
        Image(slot.transform, "Icon");
        Label(slot.transform, "Cost");
        Label(slot.transform, "Name");
        Transform mark = Obj(slot.transform, "Mark").transform;
        Off(Obj(mark, "1"));
        Off(Obj(mark, "2"));
        return slot;
    }

    private static Singleton Common(Transform game)
    {
        // One object carries the Singleton and the data, ads and token components, so
        // BattleData.Instance and AdsManager.adsmanager refer to this same object.
        Singleton s = Add<Singleton>(game, "Singleton", typeof(UIRoot), typeof(BattleData), typeof(AdsManager), typeof(TokenManager));
        s.rootUI = s.GetComponent<UIRoot>();
        s.GetComponent<BattleData>().imgBuff = Sprites("buff", 27);
        // DeckManager reaches border indices up to 11 through attribute plus card/51 and 9 plus
        // attribute/3. Icons are indexed by card % 51, so 51 icons cover every remainder.
        s.imgCardBorders = Sprites("border", 12);
        s.imgCardIcons = Sprites("icon", 51);
        // The length of imgItems also sizes the default saved item list in Singleton.Awake, so it
        // has to be set before the root is activated.
        s.imgItems = Sprites("item", 5);
        s.imgRelics = Sprites("relic", 27);
        // Singleton.ViewMemory indexes this list by numMemory.
        s.imgMemories_a = Sprites("memory", 35).ToList();
        s.txtJem = Label(game, "Jem");
        s.txtTear = Label(game, "Tear");
        s.winPrice = Off(Obj(game, "Price"));
        s.drcFade = Tween<TweenAlpha>(game, "Fade", typeof(UIWidget));
        s.drcFade2 = Tween<TweenAlpha>(game, "Fade2", typeof(UIWidget));
        s.imgMemory_a = Image(game, "Memory");
        s.imgMemory_a.gameObject.AddComponent<BoxCollider2D>();
        // The memory picture gets a collider and a ButtonClick entry aimed at itself, the same
        // kind of entry the scenario root uses to leave. It stays hidden until ViewMemory shows
        // it.
        s.imgMemory_a.gameObject.AddComponent<ButtonClick>().GameObject.Add(new ButtonClick.Data { target = s.imgMemory_a.gameObject });
        Off(s.imgMemory_a.gameObject);

        SoundManager sound = Add<SoundManager>(game, "Sound");
        sound.sndSFX = Add<AudioSource>(sound.transform, "SFX");
        sound.sndBGM = Add<AudioSource>(sound.transform, "BGM");
        // Each clip array follows the length and name order of its enum, with one blank clip per
        // name.
        sound.clipSFX = Enum.GetNames(typeof(SoundManager.sfx)).Select(n => new AudioClip { name = n }).ToArray();
        sound.clipBGM = Enum.GetNames(typeof(SoundManager.bgm)).Select(n => new AudioClip { name = n }).ToArray();

        EffectManager effect = Add<EffectManager>(game, "Effect");
        effect.eftCost = Off(Obj(effect.transform, "Cost"));
        // The throw effect uses the card layout with a TweenPosition. It is hidden and its tween
        // is disabled until EffectManager.ThrowCard shows it and restarts the tween.
        effect.eftThrow = Off(Card(effect.transform, "Throw", typeof(TweenPosition))).transform;
        effect.eftThrow.GetComponent<TweenPosition>().enabled = false;
        return s;
    }

    private static BattleManager Battle(GameObject root)
    {
        Transform r = root.transform;
        BattleManager b = root.AddComponent<BattleManager>();
        // Sets the length of each of the three monster sprite arrays below.
        int monsters = 7;

        b.trnBackground = Obj(r, "Background").transform;
        // Three background layers, named 0 to 2.
        for (int i = 0; i < 3; i++) Image(b.trnBackground, i.ToString());
        b.imgBacground1 = Sprites("bg1_", 14);
        b.imgBacground2 = Sprites("bg2_", 7);
        b.imgBacground3 = Sprites("bg3_", 7);
        b.imgBacground4 = Sprites("bg4_", 7);

        b.objSelect = Off(Obj(r, "Select"));
        Transform select = b.objSelect.transform;
        Transform normal = Obj(select, "Normal").transform;
        // Each slot has Front and Back tweens whose end rotation is 180 degrees about Y.
        foreach (string slot in new[] { "Slot1", "Slot2" })
        {
            Transform t = Obj(normal, slot).transform;
            Tween<TweenRotation>(t, "Front").to = new Vector3(0, 180, 0);
            Tween<TweenRotation>(t, "Back").to = new Vector3(0, 180, 0);
        }
        Image(Obj(select, "Boss").transform, "Image");
        Transform reveal = Obj(select, "Reveal").transform;
        foreach (string mon in new[] { "Mon1", "Mon2" })
        {
            Transform t = Obj(reveal, mon).transform;
            Off(Obj(t, "Normal"));
            Off(Obj(t, "Elite"));
        }
        Label(select, "Memory");

        b.imgMonster = Sprites("monster", monsters);
        b.imgMonster2 = Sprites("monster_b", monsters);
        b.imgMonsterGlow = Sprites("glow", monsters);
        b.imgMonsterPattern = Sprites("pattern", 2);
        Transform groups = Obj(r, "Monsters").transform;
        // The groups hold 3, 2, 1 and 1 hidden monsters, and trnMonsters starts out pointing at
        // the small group.
        b.trnMonsterSmall = MonsterGroup(groups, "Small", 3);
        b.trnMonsterRegular = MonsterGroup(groups, "Regular", 2);
        b.trnMonsterLarge = MonsterGroup(groups, "Large", 1);
        b.trnBoss = MonsterGroup(groups, "Boss", 1);
        b.trnMonsters = b.trnMonsterSmall;

        // The hero is tagged Character. Its HP, cost and count labels sit under the screen root,
        // not under the hero.
        StateCharacter hero = Add<StateCharacter>(r, "Hero", typeof(AnimationCharacter), typeof(Animator), typeof(BoxCollider2D), typeof(CharacterStat));
        hero.tag = "Character";
        Image(hero.transform, "Image");
        b.trnCharacter = hero.transform;
        hero.txtHP = Label(r, "HP");
        hero.txtCost = Label(r, "CostLabel");
        hero.txtCurrCount = Label(r, "CurrCount");
        hero.txtUsedCount = Label(r, "UsedCount");
        hero.trnFrize = Off(Obj(r, "Frize")).transform;

        Transform info = Off(Card(r, "CardInfo")).transform;
        // The cursor shares the card layout with CardInfo. It gets hidden CanUse and arrow markers
        // plus three hidden lock-on images named 0 to 2.
        CardCursor cursor = Off(Card(r, "Cursor", typeof(CardCursor))).GetComponent<CardCursor>();
        cursor.infoCard = info.gameObject;
        cursor.objCanUse = Off(Obj(cursor.transform, "CanUse"));
        cursor.objArrow1 = Off(Obj(cursor.transform, "Arrow1"));
        cursor.objArrow2 = Off(Obj(cursor.transform, "Arrow2"));
        cursor.trnLockOn = Obj(cursor.transform, "LockOn").transform;
        for (int i = 0; i < 3; i++) Off(Image(cursor.trnLockOn, i.ToString()).gameObject);

        // The hand has a collider and six hidden cards named 0 to 5, each pointing at the shared
        // cursor and info card.
        hero.trnCards = Obj(r, "Hand", typeof(BoxCollider2D)).transform;
        for (int i = 0; i < 6; i++)
        {
            ControlCard card = Off(Card(hero.trnCards, i.ToString(), typeof(StateCard), typeof(ControlCard))).GetComponent<ControlCard>();
            card.trnCursor = cursor.transform;
            card.trnInfo = info;
        }

        b.objBattleUI = Off(Obj(r, "BattleUI"));
        Transform ui = b.objBattleUI.transform;
        // EndTurn calls ClickEndTurnButton and carries its own sounds for click, press and
        // becoming enabled.
        ButtonSound endTurn = Button(ui, "EndTurn", b, "ClickEndTurnButton", typeof(ButtonSound), typeof(UI2DSprite), typeof(ButtonPress)).GetComponent<ButtonSound>();
        endTurn.sndClick = SoundManager.sfx.CardSlot2;
        endTurn.sndPress = SoundManager.sfx.Text1;
        endTurn.sndEnable = SoundManager.sfx.Transition1;
        // The four view buttons call ClickDeckView and its numbered variants 1 to 3.
        Button(ui, "ViewCurr", b, "ClickDeckView");
        Button(ui, "ViewDeck", b, "ClickDeckView1");
        Button(ui, "ViewThrow", b, "ClickDeckView2");
        Button(ui, "ViewUsed", b, "ClickDeckView3");

        b.twnCharacterTurn = Tween<TweenPosition>(r, "CharacterTurn");
        b.twnMonsterTurn = Tween<TweenPosition>(r, "MonsterTurn");
        b.twnBattleStart = Tween<TweenPosition>(r, "BattleStart");
        // When the battle-start tween finishes it calls StartTurn, which chains the intro into the
        // first turn.
        b.twnBattleStart.onFinished.Add(new EventDelegate(b, "StartTurn"));
        b.twnBattleEnd = Tween<TweenPosition>(r, "BattleEnd");
        b.twnNextBattle = Tween<TweenPosition>(r, "NextBattle");
        b.twnTurnButton = Tween<TweenPosition>(r, "TurnButton");

        b.objDeadUI = Off(Obj(r, "Dead"));
        Transform revive = Obj(b.objDeadUI.transform, "Revive").transform;
        // Both revive choices, jem and ad, call the same ClickRebirth.
        Button(revive, "jem", b, "ClickRebirth");
        Button(revive, "ad", b, "ClickRebirth");
        b.btnRebirth1 = Obj(r, "Rebirth1");
        b.objWinUI = Off(Obj(r, "Win"));
        b.txtMemory = Label(r, "Memory1");
        b.txtMemory2 = Label(r, "Memory2");

        b.txtGetTear = Label(r, "GetTear");
        b.txtGetItem = Label(r, "GetItem");
        b.txtGetRare = Label(r, "GetRare");
        // Each reward array holds a single element.
        b.imgItem = new[] { Image(r, "Item") };
        b.txtRewardRare = new[] { Label(r, "RewardRare") };
        b.txtRewardItem = new[] { Label(r, "RewardItem") };
        b.txtRewardTear = new[] { Label(r, "RewardTear") };
        b.txtMonsterScript = Add<UILabel>(r, "MonsterScript", typeof(TweenScale));
        // The monster speech label's scale tween starts disabled.
        b.txtMonsterScript.GetComponent<TweenScale>().enabled = false;

        b.trnViewCard = Off(Obj(r, "ViewCard")).transform;
        // Clicking beside the cards closes the view; its collider is off during a pick.
        Obj(b.trnViewCard, "Block", typeof(BoxCollider2D), typeof(ButtonClick)).GetComponent<ButtonClick>()
            .GameObject.Add(new ButtonClick.Data { target = b.trnViewCard.gameObject, onoff = false, state = false });
        Transform views = Obj(b.trnViewCard, "Cards").transform;
        // Twenty hidden view cards, each calling ClickViewCard when clicked.
        for (int i = 0; i < 20; i++)
            Off(Card(views, i.ToString(), typeof(StateCard), typeof(ButtonClick))).GetComponent<ButtonClick>().Component.Add(new EventDelegate(b, "ClickViewCard"));

        // Both memory buttons call ClickMemory and start hidden.
        b.objMemoryCore = Off(Button(r, "MemoryCore", b, "ClickMemory").gameObject);
        b.objMemoryGeneral = Off(Button(r, "MemoryGeneral", b, "ClickMemory").gameObject);
        b.btnEpilogue = Off(Obj(r, "Epilogue")).transform;
        b.btnNormal = Off(Obj(r, "Normal")).transform;
        Obj(b.btnNormal, "Lobby");
        Obj(b.btnNormal, "Retry");
        // Next hides its panel and the memory buttons before the next stage starts.
        ButtonClick next = Button(b.btnNormal, "Next", b, "PlayNextStage");
        foreach (GameObject shown in new[] { b.btnNormal.gameObject, b.objMemoryGeneral, b.objMemoryCore })
            next.GameObject.Add(new ButtonClick.Data { target = shown, onoff = false, state = false });

        b.scnLobby = Off(Obj(r, "Lobby")).transform;
        // The lobby has seven children named 0 to 6, plus a Marks object with a ButtonClick over
        // six hidden marks.
        for (int i = 0; i < 7; i++) Obj(b.scnLobby, i.ToString());
        Transform marks = Obj(b.scnLobby, "Marks", typeof(ButtonClick)).transform;
        for (int i = 0; i < 6; i++) Off(Obj(marks, i.ToString()));
        b.eftUpgrade = Off(Obj(r, "Upgrade", typeof(ButtonClick))).transform;

        b.trnInfo = Off(Obj(r, "Info")).transform;
        Transform frame = Image(b.trnInfo, "Frame").transform;
        Obj(frame, "Character");
        Image(frame, "Glow");
        Image(frame, "Shade");
        Transform panel = Obj(b.trnInfo, "Panel").transform;
        Label(panel, "HP");
        Label(panel, "Armor");
        Transform buffs = Obj(panel, "Buffs").transform;
        // There are four buff rows, each an image with Count, Info and Name labels in that order.
        for (int i = 0; i < 4; i++)
        {
            Transform buff = Image(buffs, i.ToString()).transform;
            Label(buff, "Count");
            Label(buff, "Info");
            Label(buff, "Name");
        }
        Label(Image(panel, "Pattern").transform, "Info");
        return b;
    }

    /// <summary>
    /// Each monster is hidden, tagged Monster, and has a disabled half-second TweenAlpha plus a
    /// Body holding Image and then Glow. Returns the group.
    /// </summary>
    private static Transform MonsterGroup(Transform groups, string name, int count)
    {
        Transform group = Obj(groups, name).transform;
        for (int i = 0; i < count; i++)
        {
            GameObject mon = Off(Obj(group, i.ToString(), typeof(StateMonster), typeof(UIWidget), typeof(BoxCollider2D)));
            mon.tag = "Monster";
            TweenAlpha alpha = mon.AddComponent<TweenAlpha>();
            alpha.enabled = false;
            alpha.duration = 0.5f;
            Transform body = Obj(mon.transform, "Body").transform;
            Image(body, "Image");
            Image(body, "Glow");
        }
        return group;
    }

    private static DeckManager Deck(GameObject root)
    {
        Transform r = root.transform;
        DeckManager d = root.AddComponent<DeckManager>();
        // The deck screen's ChangeBGM is set to Story2.
        root.AddComponent<ChangeBGM>().listBGM = SoundManager.bgm.Story2;
        d.trnPage = Obj(r, "Page").transform;
        // Eight page slots named 0 to 7, each a border sprite with Icon, Info and Count at child
        // indices 0 to 2, the order LoadCards reads.
        for (int i = 0; i < 8; i++)
        {
            Transform slot = Add<UI2DSprite>(d.trnPage, i.ToString(), typeof(ControlDeck)).transform;
            Image(slot, "Icon");
            Label(slot, "Info");
            Label(slot, "Count");
        }
        d.trnDeck = Obj(r, "DeckList", typeof(BoxCollider2D)).transform;
        // Twenty hidden deck entries. LoadDecks shows one per deck card, so only the first 20 deck
        // cards can appear, and clicking an entry calls ClickDeck on its ControlDeck.
        for (int i = 0; i < 20; i++)
        {
            ControlDeck entry = Off(Slot(d.trnDeck, "entry" + i, typeof(ControlDeck), typeof(ButtonClick))).GetComponent<ControlDeck>();
            entry.GetComponent<ButtonClick>().Component.Add(new EventDelegate(entry, "ClickDeck"));
        }
        // The cursor has a collider so DeckCursor's trigger callbacks can detect overlap with the
        // DeckList collider.
        d.objCursor = Off(Obj(r, "Cursor", typeof(DeckCursor), typeof(BoxCollider2D)));
        Transform card = Obj(d.objCursor.transform, "Card").transform;
        Image(card, "Border");
        Image(card, "Icon");
        Label(card, "Info");
        Label(card, "Cost");
        Label(card, "Name");
        Slot(d.objCursor.transform, "Slot");
        return d;
    }

    private static AngelManager Relic(GameObject root)
    {
        Transform r = root.transform;
        AngelManager a = root.AddComponent<AngelManager>();
        a.imgArtifact = Image(r, "Artifact");
        a.objArtifactInfo = Off(Obj(r, "ArtifactInfo"));
        a.txtArtifactName = Label(a.objArtifactInfo.transform, "Name");
        a.txtArtifactInfo = Label(a.objArtifactInfo.transform, "Info");
        a.objCursor = Off(Obj(r, "Cursor", typeof(ArtifactCursor), typeof(BoxCollider2D)));
        a.trnSlots = Obj(r, "Slots").transform;
        // Two slot images, 0 and Unlock, each with a collider. LoadRelics fills every child of
        // Slots.
        Image(a.trnSlots, "0").gameObject.AddComponent<BoxCollider2D>();
        Image(a.trnSlots, "Unlock").gameObject.AddComponent<BoxCollider2D>();
        a.txtRelcAtk = Label(r, "Atk");
        a.txtRelcDef = Label(r, "Def");
        a.txtRelcHP = Label(r, "HP");
        Transform list = Obj(r, "List").transform;
        // 27 list entries, one per relic sprite, each with a hidden Lock child.
        for (int i = 0; i < 27; i++)
        {
            Transform entry = Add<UI2DSprite>(list, i.ToString(), typeof(UIDragScrollView), typeof(ControlArtifact)).transform;
            entry.GetComponent<UI2DSprite>().sprite2D = new Sprite { name = "relic" + i };
            Off(Obj(entry, "Lock"));
        }
        return a;
    }

    private static void Sinario(GameObject root, SinarioManager.Sinario type)
    {
        Transform r = root.transform;
        SinarioManager m = root.AddComponent<SinarioManager>();
        m.type = type;
        // Two fixed colours, green for Neo and red for the NPC.
        m.clrNeo = Color.green;
        m.clrNPC = Color.red;
        // The prologue leaves through its own ButtonClick, which hides it.
        root.AddComponent<ButtonClick>().GameObject.Add(new ButtonClick.Data { target = root });
        Transform first = Off(Obj(r, "0")).transform;
        // Object 1 has a UIWidget and an alpha tween that starts disabled.
        Transform second = Off(Obj(r, "1", typeof(UIWidget), typeof(TweenAlpha))).transform;
        second.GetComponent<TweenAlpha>().enabled = false;
        // In the prologue, object 1 holds Sins with seven hidden children and Light with children
        // 0 and 1. The epilogue shows object 0 with angels, light, a hidden gift and a hidden
        // Present button. It also adds a Picture with a disabled TweenPosition and a hidden object
        // 2 holding a hidden End.
        if (type == SinarioManager.Sinario.Prolog)
        {
            Transform sins = Off(Obj(second, "Sins")).transform;
            for (int i = 0; i < 7; i++) Off(Obj(sins, i.ToString()));
            Transform light = Obj(second, "Light").transform;
            Obj(light, "0");
            Obj(light, "1");
        }
        else
        {
            O.N(first);
            Transform pair = Obj(first, "Angels").transform;
            Off(Obj(pair, "0"));
            Off(Obj(pair, "1"));
            Obj(first, "Light");
            Off(Obj(first, "Gift"));
            Off(Button(first, "Present", m, "ClickPresent").gameObject);
            Transform picture = Image(second, "Picture").transform;
            picture.gameObject.AddComponent<TweenPosition>().enabled = false;
            Image(picture, "Front");
            Off(Obj(Off(Obj(r, "2")).transform, "End"));
        }
        // The text label also carries HTE_forInspector and starts with a fixed opening line.
        m.text = Add<UILabel>(r, "Text", typeof(HTE_forInspector));
        m.text.text = "기억이 흐려진다";
        // trnNeo and trnNPC point at objects 0 and 1.
        m.trnNeo = first;
        m.trnNPC = second;
    }
}
