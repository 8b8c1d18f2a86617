using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static BattleManager Battle(int stage, string deck = "0,0,1,1,2,2,3,3,7,7")
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("Deck", deck);
        Screens.Load("battle", stage);
        return Singleton.Instance.mngBattle;
    }

    public static GameObject Screen(string name)
    {
        PlayerPrefs.DeleteAll();
        return Screens.Load(name);
    }

    /// <summary>Runs frames until the condition holds, failing after max simulated seconds.</summary>
    public static void Until(Func<bool> condition, float max = 30)
    {
        for (int i = 0; i < max * Engine.FPS && !condition(); i++) Engine.Frame();
        Assert.True(condition(), "timed out");
    }

    public static void Cmd(string line) => Program.Command(line.Split(' '));
    public static GameObject Go(string path) => GameObject.Find(path);
    public static T Get<T>(object o, string field)
        => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    public static List<StateMonster> Alive(BattleManager b) => Enumerable.Range(0, b.trnMonsters.childCount)
        .Select(i => b.trnMonsters.GetChild(i)).Where(t => t.gameObject.activeInHierarchy)
        .Select(t => t.GetComponent<StateMonster>()).Where(m => m.currHP > 0).ToList();

    public static List<StateCard> Hand() => Enumerable.Range(0, StateCharacter.character.trnCards.childCount)
        .Select(i => StateCharacter.character.trnCards.GetChild(i)).Where(t => t.gameObject.activeSelf)
        .Select(t => t.GetComponent<StateCard>()).ToList();

    /// <summary>Waits for the hero's turn with a hand and living monsters.</summary>
    public static void HeroTurn(BattleManager b) => Until(() => b.isCharacterTurn && Hand().Count > 0 && Alive(b).Count > 0);

    public static string Slot(int card) => "Battle/Hand/" + Hand().First(c => c.numCard == card).name;

    /// <summary>Drags a hand card onto a monster (or out of the hand for a hero card) and releases it.</summary>
    public static void PlayCard(string slot, StateMonster target)
    {
        Cmd("press " + slot);
        if (target != null) Cmd("enter Battle/Cursor Battle/Monsters/" + target.transform.parent.name + "/" + target.name);
        else Cmd("exit Battle/Cursor Battle/Hand");
        Cmd("release " + slot);
    }

    /// <summary>Kills every monster of each fight until the stage ends.</summary>
    public static void Clear(BattleManager b, int fights)
    {
        for (int i = 0; i < fights; i++)
        {
            Until(() => Alive(b).Count > 0);
            foreach (StateMonster m in Alive(b)) m.Damaged(9999);
            Until(() => Alive(b).Count == 0);
        }
        Engine.Run(4);
    }

    public static string Sounds(Action action)
    {
        TextWriter before = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try { action(); } finally { Console.SetOut(before); }
        return sw.ToString();
    }
}
