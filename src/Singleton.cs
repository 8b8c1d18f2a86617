/*
 * When it wakes, it loads every CSV table from Resources and the saved progress from PlayerPrefs,
 * then keeps both beside sprites and objects shared by all screens. Instance returns the object
 * Awake stored, or otherwise searches the scene. Saved lists are kept as comma-joined ints.
 * SetState shows and saves jem and tear, and SaveData writes the rest; SaveData also runs when the
 * application quits.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 테이블, 저장 데이터, 씬 공용 오브젝트
/// </summary>
public class Singleton : MonoBehaviour
{
    private static Singleton _instance = null;

    public static Singleton Instance
    {
        get
        {
            if (null == _instance)
                _instance = FindObjectOfType(typeof(Singleton)) as Singleton;
            return _instance;
        }
    }

    public List<Dictionary<string, object>> dbStage, dbMonster, dbScript, dbCards, dbBuff, dbRelics;

    [Header("Sprite")]
    public Sprite[] imgCardBorders;
    public Sprite[] imgCardIcons;
    public Sprite[] imgItems;
    public Sprite[] imgRelics;
    public List<Sprite> imgMemories_a;

    [Header("Object")]
    public UI2DSprite imgMemory_a;
    public GameObject winPrice;
    public TweenAlpha drcFade, drcFade2;
    public UIRoot rootUI;
    public AngelManager mngAngel;
    public DeckManager mngDeck;
    public BattleManager mngBattle;
    public UILabel txtJem, txtTear;

    [Header("Save")]
    public int maxStage;
    public int savCountAngel;
    public int cntJem, cntTear;
    public int[] savItem;
    public int[] savCountCards;
    public List<int> savEquipRelic; //천사 7명 x 슬롯 2개, -1은 빈 슬롯
    public float cntRelcAtk, cntRelcDef, cntRelcHP;

    public int currStage;
    public int numMemory;

    private void Awake()
    {
        _instance = this;
        dbStage = Read("Stage");
        dbMonster = Read("Monster");
        dbScript = Read("Script");
        dbCards = Read("Cards");
        dbBuff = Read("Buff");
        dbRelics = Read("Relics");

        // First-run defaults are stage 1, one angel, zero jem and tear, and five tokens.
        maxStage = PlayerPrefs.GetInt("MaxStage", 1);
        savCountAngel = PlayerPrefs.GetInt("AngelCount", 1);
        cntJem = PlayerPrefs.GetInt("Jem");
        cntTear = PlayerPrefs.GetInt("Tear");
        // The item count comes from imgItems, so that array must be set before Awake runs. Card
        // counts need dbCards, which is read above.
        savItem = LoadList("Item", imgItems.Length, 0).ToArray();
        // Each card starts with a count of 2 when nothing is saved. An unsaved deck starts empty
        // because its count is 0.
        savCountCards = LoadList("CountCards", dbCards.Count, 2).ToArray();
        DeckManager.currDeck = LoadList("Deck", 0, 0);
        savEquipRelic = LoadList("EquipRelic", 14, -1);
        cntRelcAtk = PlayerPrefs.GetFloat("RelcAtk");
        cntRelcDef = PlayerPrefs.GetFloat("RelcDef");
        cntRelcHP = PlayerPrefs.GetFloat("RelcHP");
        TokenManager.cntToken = PlayerPrefs.GetInt("Token", 5);
    }

    /// <summary>
    /// 첫 줄은 열 이름. 따옴표 칸은 문자열, 숫자 칸은 int, 빈 칸은 string.Empty
    /// </summary>
    private static List<Dictionary<string, object>> Read(string file)
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        string[] lines = Resources.Load<TextAsset>(file).text.Replace("\r", "").Split('\n', StringSplitOptions.RemoveEmptyEntries);
        string[] header = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            // A cell starts at the line start or after a comma and is either a quoted run with
            // doubled quotes inside or anything up to the next comma. So a,"b,c",5 gives a, "b,c"
            // and 5.
            MatchCollection cells = Regex.Matches(lines[i], "(?<=^|,)(\"(?:[^\"]|\"\")*\"|[^,]*)");
            Dictionary<string, object> row = new Dictionary<string, object>();
            for (int j = 0; j < header.Length; j++)
            {
                // Missing trailing cells become string.Empty, and cells beyond the header count
                // are ignored.
                string cell = j < cells.Count ? cells[j].Value : string.Empty;
                int num;
                // The outer quotes are dropped and doubled quotes collapsed, so "say ""hi"""
                // becomes say "hi". An unquoted 12 or -3 becomes an int.
                if (cell.StartsWith("\""))
                    row[header[j]] = cell.Substring(1, cell.Length - 2).Replace("\"\"", "\"");
                else if (int.TryParse(cell, out num))
                    row[header[j]] = num;
                else
                    row[header[j]] = cell;
            }
            list.Add(row);
        }
        return list;
    }

    /// <summary>
    /// An empty or absent key gives count copies of value. Otherwise the saved list is parsed as
    /// stored, whatever its length, and a non-number part throws FormatException.
    /// </summary>
    private static List<int> LoadList(string key, int count, int value)
    {
        List<int> list = new List<int>();
        string sav = PlayerPrefs.GetString(key);
        if (sav == string.Empty)
        {
            for (int i = 0; i < count; i++) list.Add(value);
            return list;
        }
        foreach (string num in sav.Split(',')) list.Add(int.Parse(num));
        return list;
    }

    /// <summary>
    /// 보석, 눈물 표시 및 저장
    /// </summary>
    public void SetState()
    {
        txtJem.text = cntJem.ToString();
        txtTear.text = cntTear.ToString();
        PlayerPrefs.SetInt("Jem", cntJem);
        PlayerPrefs.SetInt("Tear", cntTear);
        // Flushes to storage right away rather than waiting for SaveData.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// MaxStage, AngelCount는 BattleManager가 저장합니다.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("Jem", cntJem);
        PlayerPrefs.SetInt("Tear", cntTear);
        PlayerPrefs.SetString("Item", string.Join(",", savItem));
        PlayerPrefs.SetString("EquipRelic", string.Join(",", savEquipRelic));
        PlayerPrefs.SetFloat("RelcAtk", cntRelcAtk);
        PlayerPrefs.SetFloat("RelcDef", cntRelcDef);
        PlayerPrefs.SetFloat("RelcHP", cntRelcHP);
        PlayerPrefs.SetInt("Token", TokenManager.cntToken);
        // The deck and card counts are written by SaveDecksNCards, whose PlayerPrefs.Save also
        // flushes everything set above.
        SaveDecksNCards();
    }

    public void SaveDecksNCards()
    {
        PlayerPrefs.SetString("Deck", string.Join(",", DeckManager.currDeck));
        PlayerPrefs.SetString("CountCards", string.Join(",", savCountCards));
        PlayerPrefs.Save();
    }

    private void OnApplicationQuit()
    {
        // Quitting saves all progress; Program sends this message before it writes prefs.txt.
        SaveData();
    }

    public void ViewMemory()
    {
        // numMemory has to lie within imgMemories_a. The collider is switched on so the shown
        // picture can be clicked.
        imgMemory_a.sprite2D = imgMemories_a[numMemory];
        imgMemory_a.GetComponent<BoxCollider2D>().enabled = true;
        O.N(imgMemory_a);
    }
}
