/*
 * Static helpers that gather game state into a parameter dictionary and send it to Unity Analytics
 * as a named custom event; callers pass only what the event is about. Weapon names go through
 * LocalTextData with a fixed "ko_KR" key, so recorded names are in one language whatever the
 * player's own setting is.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// 어나릴틱스에 전해줄 수집 데이터 관련 스크립트
/// </summary>
public class AnalyticsManager  {

    #region Gameover Datas
    /// <summary>
    /// Records the stage, score, weapon, coins, the three stat levels and the total play count,
    /// then calls AdUtils.finishSession after the event is sent.
    /// </summary>
    public static void GameOver(string Stage,int Score,string WeaponName,int Coin)
    {
        Dictionary<string, object> datas = new Dictionary<string, object>();
        datas.Add("OverStage", Stage);
        datas.Add("OverScore", Score);
        datas.Add("WeaponName", LocalTextData.GetLocalText(WeaponName, "ko_KR"));
        datas.Add("PlayCoin", Coin);
        datas.Add("LevelAtk", DataManager.Instance.PlayerAtkLv);
        datas.Add("LevelDef", DataManager.Instance.PlayerDefLv);
        datas.Add("LevelSpd", DataManager.Instance.PlayerSpeedLv);
        datas.Add("TotalPlay", DataManager.Instance.GetUserAchieveProgress(E.ACHIEVEMANT.PLAYCOUNT));
        Analytics.CustomEvent("GameOver", datas);

        AdUtils.finishSession ();
    }
    #endregion

    #region Statsdata
    /// <summary>
    /// Every upgrade shares the event name "Upgrade" and differs only in its type label and the new
    /// level; any STATSTYPE other than ATK, DEF or SPD sends nothing.
    /// </summary>
    public static void UpgradeStats(E.STATSTYPE type)
    {
        switch (type)
        {
            case E.STATSTYPE.ATK:
                Dictionary<string, object> datas = new Dictionary<string, object>();
                datas.Add("UpgradeType", "Attack");
                datas.Add("UpgradeLevel", DataManager.Instance.PlayerAtkLv);
                Analytics.CustomEvent("Upgrade", datas);
                break;
            case E.STATSTYPE.DEF:
                Dictionary<string, object> datas2 = new Dictionary<string, object>();
                datas2.Add("UpgradeType", "Defence");
                datas2.Add("UpgradeLevel", DataManager.Instance.PlayerDefLv);
                Analytics.CustomEvent("Upgrade", datas2);
                break;
            case E.STATSTYPE.SPD:
                Dictionary<string, object> datas3 = new Dictionary<string, object>();
                datas3.Add("UpgradeType", "Speed");
                datas3.Add("UpgradeLevel", DataManager.Instance.PlayerSpeedLv);
                Analytics.CustomEvent("Upgrade", datas3);
                break;
        }     
    }
   
    public static void WeaponBuy(string name)
    {
        Dictionary<string, object> datas = new Dictionary<string, object>();
        datas.Add("WeaponName", LocalTextData.GetLocalText(name, "ko_KR"));
        // Uses the GUNUNLOCK progress counter as the number of weapons owned.
        datas.Add("CurrentWeaponCount", DataManager.Instance.GetUserAchieveProgress(E.ACHIEVEMANT.GUNUNLOCK));
        Analytics.CustomEvent("WeaponBuy", datas);
    }
    #endregion
}
