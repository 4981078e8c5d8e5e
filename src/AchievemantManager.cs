/*
 * Tracks lifetime achievements and a rotating set of five daily achievements, persisting progress
 * through DataManager and PlayerPrefs and showing a pop-up when a target is reached.
 * SetAchievemantManager must run first to create one queue per achievement type; SetSorting (via
 * SetAchievemantData) or ResetAchieve then fills those queues, and SetClearProcess picks the head
 * of each queue as that type's current target. Gameplay calls CheckArchievemant to add progress,
 * which also feeds the daily slots and advances a type to its next queued entry once the current
 * one is met. A self-restarting one-second timer counts down the daily window and rerolls the
 * daily set when it reaches zero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievemantManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake claims this; later copies destroy themselves in Awake.
    /// </summary>
    static AchievemantManager _instance;

    public delegate void OnTimeChanged(int hour,int min);
    /// <summary>
    /// Raised once per tick by UpdateTimer with the whole hours and leftover minutes still
    /// remaining in the daily window.
    /// </summary>
    public event OnTimeChanged OnTimeChangedDelegate;

    public delegate void OnTimeCompleted();
    /// <summary>
    /// Raised by ResetDailyAchieve after a new daily set has been rolled.
    /// </summary>
    public event OnTimeCompleted OnTimeCompletedDelegate;

    public delegate void OnAchieveSuccess();
    public event OnAchieveSuccess OnAchieveSuccessDelegate;

    public Animator _popUpAnimator;

    public List<Sprite> _achieveIcon;

    /// <summary>
    /// One queue per achievement type, indexed by the type's integer value, holding that type's
    /// entries not yet succeeded; the head of each queue is the type's current target.
    /// </summary>
    public List<List<AchievemantData>> _achieve;
    /// <summary>
    /// Entries that have succeeded but whose reward state is not set.
    /// </summary>
    public List<AchievemantData> _achieveClear;
    public List<AchievemantData> _achieveSuccess;
    /// <summary>
    /// Current target per type, rebuilt by SetClearProcess in type order so that _clear[index]
    /// matches the type index; null where a type's queue is empty.
    /// </summary>
    public List<AchievemantData> _clear;
    /// <summary>
    /// Per type: -1 when the type has nothing left to achieve, 0 otherwise.
    /// </summary>
    public int[] _achieveProgress;
    /// <summary>
    /// Running progress per type, loaded from and written back to DataManager.
    /// </summary>
    public int[] _value;

    public List<AchievemantData> _dailyAchieve;
    /// <summary>
    /// Progress for each of the five daily slots, mirrored in the PlayerPrefs keys Daily0Value to
    /// Daily4Value.
    /// </summary>
    public int[] _dailyValue;

    public Sprite[] _getSprite;

    public GameObject _everyplayRec;

    public Text _achieveCompleteText;
    public Text _achieveCompleteName;
    public Image _achieveCompleteIcon;

    /// <summary>
    /// Created once in Awake and started once in SetSorting; each tick of UpdateTimer starts a
    /// fresh UpdateTimer coroutine rather than reusing this enumerator.
    /// </summary>
    IEnumerator timerRutine;
    public int _hour;
    public int _min;
    /// <summary>
    /// Seconds elapsed since the stored daily timestamp.
    /// </summary>
    public int _runTime;
    /// <summary>
    /// Seconds left in the 86400-second daily window, 86400 minus _runTime.
    /// </summary>
    public int leftTime;

    #region Init
    public static AchievemantManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            timerRutine = UpdateTimer();
            _achieveClear = new List<AchievemantData>();
            _achieveSuccess = new List<AchievemantData>();
            _clear = new List<AchievemantData>();
            _achieve = new List<List<AchievemantData>>();
            _dailyAchieve = new List<AchievemantData>();
            
            // One slot per achievement type, as indexing by type needs.
            _value = new int[(int)E.ACHIEVEMANT._END];
            _achieveProgress = new int[(int)E.ACHIEVEMANT._END];
            _dailyValue = new int[5];

            // Keeps the manager and its running timer alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    //Initialize AchievemantManager Datas
    public IEnumerator SetAchievemantManager()
    {
        // Creates the empty per-type queues that SetSorting, ResetAchieve and GetData index into,
        // so it has to run before them.
        int index = 0;
        while(index < (int)E.ACHIEVEMANT._END)
        {
            List<AchievemantData> list = new List<AchievemantData>();
            _achieve.Add(list);
            _value[index] = DataManager.Instance.GetUserAchieveProgress(index);

            index ++;
        }

        yield return new WaitForEndOfFrame();
    }
    #endregion

    public IEnumerator SetAchievemantData()
    {
        // SetSorting also starts its own SetClearProcess when it finishes, so _clear is rebuilt by
        // whichever run ends last; the rebuild clears _clear first, so both runs leave the same
        // contents.
        yield return StartCoroutine(SetSorting());
        yield return StartCoroutine(SetClearProcess());
    }

    public void CheckAchieve(E.ACHIEVEMANT type)
    {
        int index = (int)type;

            // Only the kill-count types go back to zero after a clear, so each of their tiers
            // counts from zero; every other type keeps accumulating toward its next tier.
            switch (type)
            {
                case E.ACHIEVEMANT.KILLCOUNTA:
                    DataManager.Instance.SetUserAchieveProgress(index, 0);
                    _value[index] = 0;
                    break;
                case E.ACHIEVEMANT.KILLCOUNTB:
                    DataManager.Instance.SetUserAchieveProgress(index, 0);
                    _value[index] = 0;
                    break;
                case E.ACHIEVEMANT.KILLCOUNTC:
                    DataManager.Instance.SetUserAchieveProgress(index, 0);
                    _value[index] = 0;
                    break;
                case E.ACHIEVEMANT.KILLCOUNTD:
                    DataManager.Instance.SetUserAchieveProgress(index, 0);
                    _value[index] = 0;
                    break;
            }
    }

    public void ResetDailyAchieve()
    {
        // Stamping now restarts the 24-hour window that GetDailyState and OnApplicationPause
        // measure from.
        PlayerPrefs.SetString("DailyAchieve", DateTime.Now.ToString());

        _runTime = 0;

        SetRandomDailyAchieve();

        if (OnTimeCompletedDelegate != null)
            OnTimeCompletedDelegate();
    }

    /// <summary>
    /// Rebuilds all lists from saved state. The queues and the success and clear lists are
    /// cleared first, so they are not refilled on top of their old contents.
    /// </summary>
    public IEnumerator ResetAchieve()
    {
        // Restores the current daily set from the saved slot indices without rerolling it.
        _dailyAchieve.Clear();

        for (int i = 0; i < 5; i++)
        {
            _dailyAchieve.Add(DataManager.Instance._dailyAchieveData[PlayerPrefs.GetInt(string.Format("Daily{0}", i), 0)]);
            _dailyValue[i] = PlayerPrefs.GetInt(string.Format("Daily{0}Value", i), 0);
        }

        _achieveSuccess.Clear();
        _achieveClear.Clear();

        for (int i = 0; i < (int)E.ACHIEVEMANT._END; i++)
        {
            _achieve[i].Clear();
        }

        // Same grouping as SetSorting, but over every entry in _achieveData.
        for (int i = 0; i < DataManager.Instance._achieveData.Count; i++)
        {
            AchievemantData temp = DataManager.Instance._achieveData[i];

            if (DataManager.Instance.GetAchieveSuccess(i))
            {
                if (DataManager.Instance.GetRewardState(i))
                {
                    _achieveSuccess.Add(temp);
                }
                else
                {
                    _achieveClear.Add(temp);
                }
            }
            else
            {
                _achieve[(int)temp._achievetype].Add(temp);
            }
        }

        yield return null;
    }

    IEnumerator SetSorting()
    {
        // Succeeded entries go to _achieveSuccess or _achieveClear depending on their reward
        // state; unfinished ones join their type's queue in data order, so earlier entries become
        // the current target first.
        for (int i = 0; i < DataManager.Instance._achieveData.Count-1; i++)
        {
            AchievemantData temp = DataManager.Instance._achieveData[i];

            if (DataManager.Instance.GetAchieveSuccess(i))
            {
                if (DataManager.Instance.GetRewardState(i))
                {
                    _achieveSuccess.Add(temp);
                }
                else
                {
                    _achieveClear.Add(temp);
                }
            }
            else
            {
                Debug.Log(i +"  "+temp._achievetype);
                _achieve[(int)temp._achievetype].Add(temp);
            }
        }

        yield return new WaitForEndOfFrame();

        // Has the side effect of setting _runTime, which the next line needs in order to compute
        // leftTime.
        bool stateDaily = GetDailyState();

        // Example: if the window started 3600 seconds ago, leftTime becomes 82800, which is 23
        // hours.
        leftTime = 86400 - _runTime;

        if (!stateDaily)
        {
            // The window expired or was never stamped, so a new set of five is rolled and saved.
            SetRandomDailyAchieve();
        }
        else
        {
            SetDailyachieve();
        }

        StartCoroutine(timerRutine);

        yield return new WaitForEndOfFrame();
        StartCoroutine(SetClearProcess());
    }

    public IEnumerator SetClearProcess()
    {
        yield return new WaitForEndOfFrame();

        if(_clear.Count>0)
        {
            _clear.Clear();
        }

        int start = 0;
        int end = 0;

        // start sums the queue sizes of the types before i, and end also includes type i, so the
        // two are equal exactly when type i's queue is empty. Example with sizes 2, 0 and 3: type
        // 0 gives 0 and 2 and gets its head, type 1 gives 2 and 2 and is marked -1 with null, and
        // type 2 gives 2 and 5 and gets its head.
        for (int i = 0; i < (int)E.ACHIEVEMANT._END; i++)
        {
            start += GetProgress(i);
            end += GetProgress(i+1);

            if (start == end)
            {
                _achieveProgress[i] = -1;
                _clear.Add(null);
            }
            else
            {
                _achieveProgress[i] = 0;
                _clear.Add(GetData(i));
            }
        }
    }

    /// <summary>
    /// Returns the head of a type's queue, which is the next achievement to reach, or null once
    /// that type's queue is exhausted.
    /// </summary>
    public AchievemantData GetData(int index)
    {
        if (_achieve[index].Count==0)
        {
            return null;
        }
        else
        {
            return _achieve[index][0];
        }
    }

    /// <summary>
    /// Returns the size of the queue just before toIndex, so summing this over 1..n gives the total
    /// number of entries in queues 0..n-1.
    /// </summary>
    public int GetProgress(int toIndex)
    {
        if (toIndex == 0)
        {
            return 0;
        }
        else
        {
            return _achieve[toIndex-1].Count;
        }
    }

    /// <summary>
    /// Number of queued entries in all types before toIndex. Example with sizes 2, 0 and 3:
    /// GetStart(2) returns 2.
    /// </summary>
    public int GetStart(int toIndex)
    {
        int progress = 0;
        for (int i = 0; i < toIndex; i++)
        {
            progress += GetProgress(i+1);
        }
        return progress;
    }

    public int GetProgress (E.ACHIEVEMANT index)
    {
        int toIndex = (int)index;
        if (toIndex == 0)
        {
            return 0;
        }
        else
        {
            return _achieve[toIndex-1].Count;
        }
    }

    public void SetRandomDailyAchieve()
    {
        leftTime = 86400 - _runTime;

        int[] picked = new int[5];
        _dailyAchieve.Clear();
        int count = 0;
        // Keeps drawing until it has five distinct indices, throwing away repeats, so
        // _dailyAchieveData needs at least five entries for the loop to finish.
        while (count < 5)
        {
            
            bool alreadyPicked = false;

            int pick = UnityEngine.Random.Range(0, DataManager.Instance._dailyAchieveData.Count);

            for (int i = 0; i < count; i++)
            {
                if (pick == picked[i])
                {
                    alreadyPicked = true;
                }
            }

            if (!alreadyPicked)
            {
                picked[count] = pick;
            }
            else
            {
                continue;
            }
            
            count++;
        }

        // Saves the picks and zeroes each slot's progress and its reward flag, so the new set
        // starts fresh.
        for (int i = 0; i < 5; i++)
        {
            PlayerPrefs.SetInt(string.Format("Daily{0}", i), picked[i]);
            PlayerPrefs.SetInt(string.Format("Daily{0}Value", i), 0);
            PlayerPrefs.SetInt(string.Format("Daily{0}Reward", i), 0);
        }

        SetDailyachieve();
    }

    public void SetDailyachieve()
    {
        leftTime = 86400 - _runTime;

        // Appends to _dailyAchieve, so callers clear the list beforehand or call this when it is
        // already empty.
        for(int i = 0; i < 5; i++)
        {
            _dailyAchieve.Add(DataManager.Instance._dailyAchieveData[PlayerPrefs.GetInt(string.Format("Daily{0}", i), 0)]);
            _dailyValue[i] = PlayerPrefs.GetInt(string.Format("Daily{0}Value", i), 0);
        }
    }

    public bool GetDailyState()
    {
        // Returns true while the stored window is less than a day old. Otherwise, and when nothing
        // is stored, it stamps now, zeroes _runTime and returns false, which tells SetSorting to
        // roll a new set.
        string daily = PlayerPrefs.GetString("DailyAchieve", string.Empty);

        if (!string.IsNullOrEmpty(daily))
        {
            DateTime stored = DateTime.Parse(daily);

            TimeSpan diff = DateTime.Now - stored;
            var time = (int)diff.TotalSeconds;
            // The absolute value makes a clock set earlier than the stamp count as elapsed time
            // too.
            _runTime = Mathf.Abs(time);

            if (_runTime < 86400)
            {
                return true;
            }
            else
            {
                PlayerPrefs.SetString("DailyAchieve", DateTime.Now.ToString());
                _runTime = 0;
                return false;
            }
        }
        else
        {
            PlayerPrefs.SetString("DailyAchieve", DateTime.Now.ToString());
            _runTime = 0;
            return false;
        }
    }

    void OnApplicationPause(bool pause)
    {
        // On resume, recomputes elapsed time from the wall clock so that time spent paused still
        // counts against the daily window.
        if (!pause)
        {
            string daily = PlayerPrefs.GetString("DailyAchieve", string.Empty);

            if (!string.IsNullOrEmpty(daily))
            {
                DateTime stored = DateTime.Parse(daily);

                TimeSpan diff = DateTime.Now - stored;
                var time = (int)diff.TotalSeconds;
                _runTime = Mathf.Abs(time);
                leftTime = 86400 - _runTime;
            }
        }
    }

    public IEnumerator UpdateTimer()
    {
        // One tick per call, waiting through UtilFuncs.WaitForRealSeconds. Example: leftTime 3725
        // becomes 3724, which gives hour 1 and min 2.
        yield return StartCoroutine(UtilFuncs.WaitForRealSeconds(1));

        leftTime--;
        _hour = leftTime / 3600;
        _min = (leftTime % 3600 / 60);
        
        if(OnTimeChangedDelegate != null)
            OnTimeChangedDelegate(_hour, _min);

        if (leftTime <= 0)
        {
            // Rerolls the daily set; SetRandomDailyAchieve then sets leftTime back to 86400
            // because _runTime has just been zeroed.
            ResetDailyAchieve();
        }

        // Restarts the timer for the next second; it keeps going for as long as this component
        // runs coroutines.
        StartCoroutine(UpdateTimer());
    }

    public void CheckBoss()
    {
        // Called when the last boss dies. Pop-up for the last _achieveData entry, which SetSorting
        // skips; the LastBoss flag makes it show only once.
        if (PlayerPrefs.GetInt("LastBoss", 0) == 0)
        {
            _achieveCompleteText.text = LocalTextData.GetLocalText("TEXT_ACHIEVE_DONE", DataManager.Instance._languageKey);
            _achieveCompleteName.text = LocalTextData.GetLocalText(DataManager.Instance._achieveData[DataManager.Instance._achieveData.Count - 1]._name, DataManager.Instance._languageKey);
            _popUpAnimator.SetTrigger("PlayPopUp");

            PlayerPrefs.SetInt("LastBoss", 1);
        }
    }

    /// <summary>
    /// Daily 데이터들에 각 인덱스마다 value만큼 적립
    /// </summary>
    /// <param name="type"> 적립 위치 </param>
    /// <param name="value"> 수치 </param>
    public void CheckDailyAchieve(E.ACHIEVEMANT type,int value=1)
    {
        // Every daily slot whose type matches receives the value, so two slots sharing a type both
        // advance.
        for (int i = 0; i < _dailyAchieve.Count; i++)
        {
            if (type == _dailyAchieve[i]._achievetype)
            {
                string dailyValue = string.Format("Daily{0}Value", i);
                _dailyValue[i]+=value;

                PlayerPrefs.SetInt(dailyValue, _dailyValue[i]);
                // Setting the slot's reward flag to 1 makes the pop-up appear only once per slot,
                // even though progress keeps growing afterwards.
                if (_dailyAchieve[i]._succesCount <= _dailyValue[i] && PlayerPrefs.GetInt(string.Format("Daily{0}Reward", i),0) == 0)
                {
                    PlayerPrefs.SetInt(string.Format("Daily{0}Reward", i), 1);

                    _achieveCompleteText.text = LocalTextData.GetLocalText("TEXT_ACHIEVE_DONE", DataManager.Instance._languageKey);
                    _achieveCompleteName.text = LocalTextData.GetLocalText(_dailyAchieve[i]._name, DataManager.Instance._languageKey);
                        _popUpAnimator.SetTrigger("PlayPopUp");
                }
            }
           
        }
    }

    /// <summary>
    /// 각 업적 위치에 value만큼 적립하고 달성 여부를 확인
    /// </summary>
    /// <param name="type"> 적립 위치 </param>
    /// <param name="value"> 값 </param>
    public void CheckArchievemant(E.ACHIEVEMANT type,int value=1)
    {
        int index = (int)type;
        // Adds the value, saves it, and forwards the same amount to the daily slots before
        // checking the lifetime target.
        _value[index] += value;
        DataManager.Instance.SetUserAchieveProgress(index, _value[index]);

        CheckDailyAchieve(type,value);

        // Does nothing once a type has run out of targets.
        if (_clear[index] != null && GetData(index) != null)
        {
            // Example: a target of 10 with _value at 9 and value 1 reaches 10 and clears. Only one
            // tier can clear per call, even if the new value would also meet the next tier.
            if (_clear[index]._succesCount <= _value[index])
            {
                if (_clear[index]._rewardType==E.REWARDTYPE.GOLD)
                {
                    TrackingManager.TrackAchievement(_clear[index]._name);
                }

                // Removes the met entry from the front of the queue, marks it succeeded, and moves
                // it to the awaiting-reward list.
                _achieve[index].RemoveAt(0);
                DataManager.Instance.SetAchieveSuccess(_clear[index]._index, true);
                _achieveClear.Add(_clear[index]);

                _achieveCompleteText.text = LocalTextData.GetLocalText("TEXT_ACHIEVE_DONE", DataManager.Instance._languageKey);
                _achieveCompleteName.text = LocalTextData.GetLocalText(_clear[index]._name, DataManager.Instance._languageKey);
                _achieveCompleteIcon.sprite = _achieveIcon[(int)type];

                // Resets the kill-count types to zero before the next tier is chosen.
                CheckAchieve(type);

                // When the queue is empty, the type is marked done and _clear is rebuilt at the
                // end of the frame; otherwise the next queued entry becomes the target straight
                // away.
                if (GetData(index) == null)
                {
                    _achieveProgress[index] = -1;
                    StartCoroutine(SetClearProcess());
                    _popUpAnimator.SetTrigger("PlayPopUp");
                }
                else
                {
                    _clear[index] = GetData(index);
                    _popUpAnimator.SetTrigger("PlayPopUp");
                }
            }
        }
    }
}
