/*
 * Holds one card's data and shows it on its child widgets. SetCard fills the fields from the card
 * database entry for a number. OnEnable then sets the border, icon, cost, name, description and
 * burn mark from those fields, so SetCard has to run before the object is shown for the display to
 * match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 카드 한 장의 정보와 표시
/// </summary>
public class StateCard : MonoBehaviour
{
    public enum UseTarget { Character, Monster }

    [Serializable]
    public class Data
    {
        public string type;
        public string typeSub; //single, all, random, character
        public string figure;
        public string figureSub;
    }

    public int numCard;
    public bool isBurn; //화상 카드
    public List<string> infoFigure = new List<string>(); //설명의 치환 기호
    public string nameCard;
    public int costCard;
    public string infoCard;
    public UseTarget typeUse;
    public int numCardImg;
    public List<Data> listSkill = new List<Data>();

    public void OnEnable()
    {
        GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[numCardImg];
        // Icons repeat every 51 card numbers, so card 53 uses icon 2; this goes with the numCard /
        // 51 border offset set in SetCard.
        transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[numCard % 51];
        if (costCard == -1)
            transform.GetChild(1).GetComponent<UILabel>().text = "?";
        else if (costCard == -2)
            transform.GetChild(1).GetComponent<UILabel>().text = "X";
        else
            transform.GetChild(1).GetComponent<UILabel>().text = costCard.ToString();
        transform.GetChild(2).GetComponent<UILabel>().text = nameCard;

        string _info = infoCard;
        // Each marker in infoFigure is replaced by a skill value: "#" by the first skill's figure,
        // "@" by its figureSub and "&" by the second skill's figure. SetCard adds "&" only when
        // there is a second skill.
        foreach (string _figure in infoFigure)
        {
            switch (_figure)
            {
                case "#": _info = _info.Replace("#", listSkill[0].figure); break;
                case "@": _info = _info.Replace("@", listSkill[0].figureSub); break;
                case "&": _info = _info.Replace("&", listSkill[1].figure); break;
            }
        }
        transform.GetChild(3).GetComponent<UILabel>().text = _info;
        transform.GetChild(4).GetComponent<UI2DSprite>().enabled = isBurn;
    }

    /// <summary>
    /// dbCards에서 카드 정보를 채웁니다. 200 이상은 화상 카드입니다.
    /// </summary>
    public void SetCard(int num)
    {
        // Numbers 200 and up mark a burn copy, so 203 gives isBurn true and card 3.
        isBurn = num >= 200;
        numCard = num % 200;
        Dictionary<string, object> _db = Singleton.Instance.dbCards[numCard];
        nameCard = (string)_db["name"];
        costCard = (int)_db["cost"];
        infoCard = (string)_db["info"];
        typeUse = (UseTarget)((int)_db["target"]);
        // The border index is the attribute plus numCard / 51, so card 60 with attribute 1 uses
        // border 2.
        numCardImg = (int)_db["attribute"] + numCard / 51;
        infoFigure = new List<string>();
        listSkill = new List<Data>();
        // Reads the type1 and type2 columns; a slot whose type column is empty adds no skill.
        for (int i = 1; i < 3; i++)
        {
            if ((string)_db["type" + i] == string.Empty) continue;
            Data _data = new Data();
            _data.type = (string)_db["type" + i];
            _data.typeSub = (string)_db["type_sub" + i];
            _data.figure = (string)_db["figure" + i];
            _data.figureSub = (string)_db["figure_sub" + i];
            listSkill.Add(_data);
        }
        if (listSkill[0].figure != string.Empty) infoFigure.Add("#");
        if (listSkill[0].figureSub != string.Empty) infoFigure.Add("@");
        if (listSkill.Count > 1) infoFigure.Add("&");
    }
}
