/*
 * Runs a persistent countdown that blocks ads after one is shown and allows them again when it
 * reaches zero. StartTimer turns ads off and UpdateTimer counts Minute and Second down once per
 * waited second, telling listeners of each tick. On app pause the remaining time and a timestamp
 * go to PlayerPrefs. On Awake or resume the wall-clock time that passed is taken off, which either
 * re-enables ads or resumes the count. Pausing also schedules retention notifications, and
 * resuming cancels them.
 */
using UnityEngine;
using System.Collections;

public class AdsTimer : MonoBehaviour
{
    public delegate void OnAdsEnable(bool state);

    public event OnAdsEnable OnAdsEnableDelegate;

    private static AdsTimer _instance;
    public static AdsTimer Instance
    {
        get { return _instance; }
    }

    public Coroutine stopTimerRutine;
    public int Minute = 0;
    public int Second = 0;
    public int AdsCount;
    public bool isGamePause = false;

    [SerializeField]
    private bool _AdsEnable;
    /// <summary>
    /// The setter raises OnAdsEnableDelegate on every assignment, even when the value does not
    /// change.
    /// </summary>
    public bool AdsEnable
    {
        get { return _AdsEnable; }
        set
        {
            _AdsEnable = value;
            if (OnAdsEnableDelegate != null)
                OnAdsEnableDelegate(_AdsEnable);
        }
    }

    public bool RunFirstTime = false;
    public bool RunTimer = false;

    //광고 시간이 1초가 지날때 마다 이벤트함수를 호출하여 변경된 시간을 보내줌
    public delegate void OnAdsTimerRun(int Minute, int Second);
    public event OnAdsTimerRun OnAdsTimerRunDelegate;

    private void Awake()
    {
        SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
        // Ads start allowed. AwakeGetSleepTime below may then turn them off again by restarting a
        // saved countdown.
        AdsEnable = true;
        isGamePause = false;

        // The first instance survives scene loads and becomes Instance. Any later copy destroys
        // its own GameObject.
        if (_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }

        else if (_instance != this)
        {
            Destroy(gameObject);
        }

        // Runs on every instance, including a duplicate being destroyed, so saved sleep time is
        // restored each time and a timer started while time is left.
        AwakeGetSleepTime();
    }

    /// <summary>
    /// Only resets the values to 5:00. The countdown does not run until StartTimer is called.
    /// </summary>
    public void SetTimer()
    {
        Minute = 5;
        Second = 0;
    }

    /// <summary>
    /// After the wait the preloader is hidden. failedCallback runs only if no ad is on screen at
    /// that moment.
    /// </summary>
    public IEnumerator StopPreloader(System.Action failedCallback = null)
    {
        yield return StartCoroutine(UtilFuncs.WaitForRealSeconds(10f));
        TalbeMex.Preloader.HidePreloader();

        if (!UnityEngine.Advertisements.Advertisement.isShowing)
        {
            if (failedCallback != null)
                failedCallback();
        }
    }

    private void OnApplicationPause(bool pause)
    {

        if (pause)
        {
            SetSleepTime();
            // isGamePause records that a save happened, so a resume restores the saved time only
            // once.
            isGamePause = true;
            // Delays are in seconds: 2, 7, 15 and 30 days, e.g. 60*60*24*2 = 172800.
            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_48H", DataManager.Instance._languageKey), 60 * 60 * 24 * 2);
            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_7D", DataManager.Instance._languageKey), 60 * 60 * 24 * 7);
            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_15D", DataManager.Instance._languageKey), 60 * 60 * 24 * 15);
            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_1M", DataManager.Instance._languageKey), 60 * 60 * 24 * 30);
        }
        else
        {
            // resume game
            SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();

            if (isGamePause)
            {
                isGamePause = false;
                GetSleepTime();
            }
        }
    }

    public void StartTimer()
    {
        // RunTimer must be true before the coroutine starts, or its loop would exit at once.
        // AdsEnable false is what lets the ticks count down.
        RunTimer = true;
        AdsEnable = false;

        StartCoroutine(UpdateTimer());
    }

    //Runtimer 실행 중에 App 퇴장
    public void SetSleepTime()
    {
        // PlayerPrefs has no long type, so the DateTime is stored as the string form of its
        // ToBinary value.
        PlayerPrefs.SetString("LastPlayTime", System.DateTime.Now.ToBinary().ToString());
        PlayerPrefs.SetInt("CurrentLeftMin", Minute);
        PlayerPrefs.SetInt("CurrentLeftSec", Second);
    }

    /// <summary>
    /// A "NULL" result means nothing was ever saved. The "0" written at the end marks the timestamp
    /// as used, so a later read counts no elapsed time. Example: saved 2:30 (150 s) and 100 s
    /// passed gives 50 s, so 0:50 and the timer starts. If 200 s passed, the result is -50 and ads
    /// are allowed.
    /// </summary>
    public void AwakeGetSleepTime()
    {
        string lastPlayTime = PlayerPrefs.GetString("LastPlayTime", "NULL");
        if (lastPlayTime == "NULL") return;

        //지난 시간에서 경과한 시간을 계산
        long lastPlayBinary = System.Convert.ToInt64(PlayerPrefs.GetString("LastPlayTime"));
        int elapsed = 0;
        if (lastPlayBinary != 0)
        {
            System.DateTime now = System.DateTime.Now;
            System.DateTime lastPlayDate = System.DateTime.FromBinary(lastPlayBinary);
            System.TimeSpan difference = now.Subtract(lastPlayDate);
            elapsed = (int)difference.TotalSeconds;
        }

        //이전에 실행한 시간에 지난 시간을 덜어주고 음수이면 실행되게한다
        int leftSeconds = 0;
        leftSeconds += PlayerPrefs.GetInt("CurrentLeftMin") * 60;
        leftSeconds += PlayerPrefs.GetInt("CurrentLeftSec");
        leftSeconds -= elapsed;

        if (leftSeconds <= 0)
        {
            AdsEnable = true;
        }
        else
        {
            Minute = leftSeconds / 60;
            Second = leftSeconds % 60;
        }

        PlayerPrefs.SetString("LastPlayTime", "0");
        if (leftSeconds > 0)
            StartTimer();
    }

    /// <summary>
    /// Unlike AwakeGetSleepTime, this does not start a timer. On expiry it sets RunTimer false so
    /// the UpdateTimer loop already running ends. Otherwise that loop carries on from the restored
    /// Minute and Second.
    /// </summary>
    public void GetSleepTime()
    {
        string lastPlayTime = PlayerPrefs.GetString("LastPlayTime", "NULL");

        if (lastPlayTime == "NULL") return;

        //지난 시간에서 경과한 시간을 계산
        long lastPlayBinary = System.Convert.ToInt64(PlayerPrefs.GetString("LastPlayTime"));
        int elapsed = 0;
        if (lastPlayBinary != 0)
        {
            System.DateTime now = System.DateTime.Now;
            System.DateTime lastPlayDate = System.DateTime.FromBinary(lastPlayBinary);
            print("oldDate: " + lastPlayDate);
            System.TimeSpan difference = now.Subtract(lastPlayDate);
            print("Difference: " + difference.TotalSeconds);

            elapsed = (int)difference.TotalSeconds;
        }

        //이전에 실행한 시간에 지난 시간을 덜어주고 음수이면 실행되게한다
        int leftSeconds = 0;
        leftSeconds += PlayerPrefs.GetInt("CurrentLeftMin") * 60;
        leftSeconds += PlayerPrefs.GetInt("CurrentLeftSec");
        leftSeconds -= elapsed;

        if (leftSeconds <= 0)
        {
            AdsEnable = true;
            RunTimer = false;
        }
        else
        {
            Minute = leftSeconds / 60;
            Second = leftSeconds % 60;
        }

        PlayerPrefs.SetString("LastPlayTime", "0");
    }

    /// <summary>
    /// Ticks happen only while AdsEnable is false. A negative Second borrows a minute. Example:
    /// from 0:00 the next tick gives Second -1, then Minute -1, which allows ads and ends the loop.
    /// Listeners then receive (-1, -1).
    /// </summary>
    public IEnumerator UpdateTimer()
    {
        while (RunTimer)
        {
            yield return StartCoroutine(UtilFuncs.WaitForRealSeconds(1f));

            if (!AdsEnable)
            {
                Second--;

                if (Second < 0)
                {
                    Minute--;

                    if (Minute < 0)
                    {
                        AdsEnable = true;
                        RunTimer = false;
                    }
                    else
                        Second = 59;
                }

                if (OnAdsTimerRunDelegate != null)
                    OnAdsTimerRunDelegate(Minute, Second);
            }
        }

        yield return null;
    }

    /// <summary>
    /// For each entry index i of the first price table, its price is added once for each of the
    /// three stat levels that is at least i. Example: attack level 1, speed 0, defence 0 and prices
    /// [10, 20, ...] give 10+20 + 10 + 10 = 50.
    /// </summary>
    public int UserGetCoinAdsReward()
    {
        int upgradePrice = 0;

        for (int i = 0; i < DataManager.Instance._upgradePrice[0]._data.Count; i++)
        {
            if (i <= DataManager.Instance.PlayerAtkLv) upgradePrice += DataManager.Instance._upgradePrice[0]._data[i];
            if (i <= DataManager.Instance.PlayerSpeedLv) upgradePrice += DataManager.Instance._upgradePrice[0]._data[i];
            if (i <= DataManager.Instance.PlayerDefLv) upgradePrice += DataManager.Instance._upgradePrice[0]._data[i];
        }

        // Example: upgradePrice 100 gives sqrt 10 * 1.2 = 12, ceil 12, times 10 = 120 coins; rewards are
        // always multiples of 10.
        return (int)Mathf.Ceil(Mathf.Sqrt(upgradePrice) * 12f / 10f) * 10;
    }
}
