/*
 * Holds the cost and card-throw effect objects. ThrowCard shows the throw card and restarts its
 * position tween from the beginning, so repeated throws replay the full motion.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    private static EffectManager _instance = null;

    public static EffectManager Instance
    {
        get
        {
            if (null == _instance)
                _instance = FindObjectOfType(typeof(EffectManager)) as EffectManager;
            return _instance;
        }
    }

    public GameObject eftCost; //코스트 사용 이펙트
    public Transform eftThrow; //카드 던지기 이펙트

    private void Awake()
    {
        _instance = this;
    }

    public void ThrowCard()
    {
        O.N(eftThrow);
        eftThrow.GetComponent<TweenPosition>().ResetToBeginning();
        eftThrow.GetComponent<TweenPosition>().PlayForward();
    }
}
