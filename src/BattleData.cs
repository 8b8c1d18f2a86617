/*
 * Holds the buff sprite table on the Singleton's object and exposes it through a static instance
 * that Awake sets or a scene search finds.
 */
using UnityEngine;

public class BattleData : MonoBehaviour
{
    private static BattleData _instance = null;

    public static BattleData Instance
    {
        get
        {
            if (null == _instance)
                _instance = FindObjectOfType(typeof(BattleData)) as BattleData;
            return _instance;
        }
    }

    public Sprite[] imgBuff; //버프 번호 - 100

    private void Awake()
    {
        _instance = this;
    }
}
