/*
 * Plays a rewarded video through Unity Ads when Rebirth is called. Only a finished viewing revives
 * the player, through Singleton's battle manager.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager adsmanager;

    private void Awake()
    {
        adsmanager = this;
    }

    /// <summary>
    /// 보상형 광고를 끝까지 보면 부활합니다.
    /// </summary>
    public void Rebirth()
    {
        ShowOptions _options = new ShowOptions();
        _options.resultCallback = HandleRebirth;
        Advertisement.Show("rewardedVideo", _options);
    }

    private void HandleRebirth(ShowResult result)
    {
        if (result == ShowResult.Finished)
            Singleton.Instance.mngBattle.RebirthNeo();
    }
}
