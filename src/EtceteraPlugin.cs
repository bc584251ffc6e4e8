/*
 * Schedules, records and cancels Android local notifications built from push table rows, and
 * starts text-to-speech. PushNotification first cancels every notification stored under the
 * PUSH_NOTIFICATION PlayerPrefs key. For each push row it then turns the row's time entry into one
 * or more future DateTimes, using CalcTime for the weekday and CalcDate for the day, month, year
 * and end-time limits. It schedules each through ScheduleLocalNotification and saves the request
 * codes and ticks as "PushID:Tick" lines, so a later cancel can find them. Awake sets the static
 * Instance and adds the Android event listener to the same GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

using System;


public class EtceteraPlugin : MonoBehaviour
{	
    /// <summary>
    /// 推播紀錄資料
    /// </summary>
    public class PushRecord
    {
        /// <summary>
        /// Request code passed to the Android scheduler, built in PushNotification from the row ID
        /// and the time's index.
        /// </summary>
        public int PushID;
        /// <summary>
        /// DateTime.Ticks of the scheduled time itself, not of the alert, which comes earlier by
        /// the row's aheadMinute.
        /// </summary>
        public long Tick;
    }

	public static EtceteraPlugin Instance;
    /// <summary>
    /// Ticks per push row ID, checked before scheduling; a time already in its row's list is
    /// recorded again but not scheduled a second time.
    /// </summary>
    private Dictionary<int, List<long>> initRecords = new Dictionary<int, List<long>>();
    /// <summary>
    /// Records of the current PushNotification run, written to PlayerPrefs at the end when any
    /// notification was scheduled.
    /// </summary>
    private List<PushRecord> newRecords = new List<PushRecord>();
    void Awake()
    {
        Instance = this;
		gameObject.AddComponent<EtceteraAndroidEventListener>();
    }

    void Start()
    {
		EtceteraAndroid.initTTS();
    }

    public int ScheduleLocalNotification(int secondsFromNow, string title, string message, int requestCode)
    {
        // The return value comes straight from the plugin call.
        return EtceteraAndroid.scheduleNotification(secondsFromNow, title, message, string.Empty, string.Empty, requestCode);
    }

    public void CancelAllLocalNotifications()
    {
        // Cancels before clearing the key, because clearing first would drop the stored request
        // codes and leave those notifications scheduled.
        DeleteAllLocalNotifications();
        PlayerPrefs.SetString("PUSH_NOTIFICATION", string.Empty);
    }
    private void DeleteAllLocalNotifications()
    {
        string savedRecords = PlayerPrefs.GetString("PUSH_NOTIFICATION", string.Empty);
        // Each line is "PushID:Tick" as written by PushNotification; an empty store splits into
        // one empty line, which the loop skips.
        string[] records = savedRecords.Split('\n');
        List<PushRecord> delRecords = new List<PushRecord>();
        // A malformed line ends parsing at that line, but the records read before it stay in
        // delRecords and are still cancelled.
        try
        {
            foreach (string record in records)
            {
                if (string.IsNullOrEmpty(record)) continue;
                string[] rowData = record.Split(':');
                PushRecord pushRecord = new PushRecord();
                pushRecord.PushID = Convert.ToInt32(rowData[0]);
                pushRecord.Tick = Convert.ToInt64(rowData[1]);
                delRecords.Add(pushRecord);
            }
        }
        catch(Exception ex)
        {
            Debug.LogError("讀取推播紀錄發生錯誤：" + ex.Message);
        }
        
        foreach (PushRecord record in delRecords)
        {
            EtceteraAndroid.cancelNotification(record.PushID);
        }
    }
    private void PushNotification()
    {
        // Every stored notification is cancelled first, so each run starts with nothing scheduled.
        CancelAllLocalNotifications();
        List<R_Push> pushRows = TableData.GetList <R_Push>();
        if (pushRows == null || pushRows.Count <= 0) return;

        string savedRecords = PlayerPrefs.GetString("PUSH_NOTIFICATION", string.Empty);
        initRecords.Clear();
        newRecords.Clear();

        PushRecord newRecord;
        List<long> tickList;
        int pushKey;
        long delaySeconds;
        long ticks;
        bool isNewRecord = false;

        List<DateTime> scheduleTimes = new List<DateTime>();
        DateTime currentTime = DateTime.Now, scheduleTime;
        R_Push pushRow;
        int aheadSeconds;
        R_Time timeData;
        for (int i = 0; i < pushRows.Count; i++)
        {
            pushRow = pushRows[i];
            if (!TableData.GetData(pushRow.TimeID, out timeData)) continue;

            // 取得排程時間列表(25試煉例外判斷)
            pushKey = pushRow.ID;
            scheduleTimes.Clear();
            // Today's date at the row's hour and minute with seconds zero; CalcTime then moves it
            // to the target weekday.
            scheduleTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, timeData.sHour, timeData.sMinute, 0);
            // Week 8 yields three times, for days 1, 3 and 5 in CalcTime's numbering (Monday,
            // Wednesday, Friday), so one row can fire up to three times.
            if(timeData.Week == 8)
            {
                scheduleTimes.Add(CalcTime(currentTime, scheduleTime, 1));
                scheduleTimes.Add(CalcTime(currentTime, scheduleTime, 3));
                scheduleTimes.Add(CalcTime(currentTime, scheduleTime, 5));
            }
            else
            {
                scheduleTimes.Add(CalcTime(currentTime, scheduleTime, timeData.Week));
            }
            // 限制條件檢查
            for (int scheduleCount = 0; scheduleCount < scheduleTimes.Count; scheduleCount++)
            {
                // CalcDate returns DateTime.MinValue for times past the year limit or the end
                // time, and MinValue is never after currentTime, so those times are removed; the
                // index steps back after RemoveAt so the following item is not skipped.
                scheduleTime = CalcDate(scheduleTimes[scheduleCount], timeData);
                if (scheduleTime <= currentTime)
                {
                    scheduleTimes.RemoveAt(scheduleCount);
                    scheduleCount--;
                }
                else
                {
                    scheduleTimes[scheduleCount] = scheduleTime;
                }
            }
            // 取得紀錄列表
            if (!initRecords.TryGetValue(pushKey, out tickList))
            {
                tickList = new List<long>();
            }
            aheadSeconds = pushRow.aheadMinute * 60;
            // 排程
            for (int timeCount = 0; timeCount < scheduleTimes.Count; timeCount++)
            {
                scheduleTime = scheduleTimes[timeCount];
                ticks = scheduleTime.Ticks;
                // Example: a time two hours away with aheadMinute 30 gives 7200 − 1800 = 5400
                // seconds; zero or less means the alert moment has passed, and that time is
                // skipped.
                delaySeconds = (ticks - currentTime.Ticks) / TimeSpan.TicksPerSecond;
                delaySeconds -= aheadSeconds;
                if (delaySeconds <= 0) continue;
                // 限制條件檢查
                if (delaySeconds >= int.MaxValue)
                {
                    Debug.LogError(string.Format("推送秒數超過範圍　推播編號={0}", pushKey));
                    continue;
                }
                // 確認是否走推送
                if (!tickList.Contains(ticks))
                {
                    isNewRecord = true;
                    // The title is the same fixed string for every row; for example, row 12's
                    // second time is scheduled with code 12 * 10 + 1 = 121.
                    ScheduleLocalNotification((int)delaySeconds, "一字答答", pushRow.Message, pushKey * 10 + timeCount);
                }
                //　新增紀錄
                newRecord = new PushRecord();
                // The request code, one for each time of the row (a week 8 row has three), so that no
                // time replaces another and each is cancelled by its own code.
                newRecord.PushID = pushKey * 10 + timeCount;
                newRecord.Tick = ticks;
                newRecords.Add(newRecord);
            }
        }
        // 有新增排成後重設
        if (isNewRecord)
        {
            // Joins the records with '\n' and no trailing separator, matching the Split in
            // DeleteAllLocalNotifications.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (newRecords.Count > 0)
            {
                sb.Append(string.Format("{0}:{1}", newRecords[0].PushID, newRecords[0].Tick));
            }
            for (int i = 1; i < newRecords.Count; i++)
            {
                sb.Append(string.Format("\n{0}:{1}", newRecords[i].PushID, newRecords[i].Tick));
            }
            PlayerPrefs.SetString("PUSH_NOTIFICATION", sb.ToString());
        }
    }

    /// <summary>
    /// 計算時間
    /// </summary>
    private DateTime CalcTime(DateTime currentTime, DateTime scheduleTime, int scheduleWeek)
    {
        // DayOfWeek counts Sunday as 0; turning it into 7 makes the days run Monday = 1 to Sunday
        // = 7, which is how scheduleWeek is compared.
        int weekIndex = (int)scheduleTime.DayOfWeek;
        if (weekIndex == 0) weekIndex = 7;
        // Week 99 means every day: a time already reached today moves to tomorrow.
        if (scheduleWeek == 99)
        {
            if (currentTime >= scheduleTime)
            {
                scheduleTime = scheduleTime.AddDays(1);
            }
        }
        else
        {
            // Otherwise the time moves forward to the next matching weekday. Example: on a
            // Wednesday (3) with scheduleWeek 1, adding 7 + 1 − 3 = 5 days gives the next Monday.
            // On the matching day itself, it moves a week only if the time has already passed.
            if (weekIndex < scheduleWeek)
            {
                scheduleTime = scheduleTime.AddDays(scheduleWeek - weekIndex);
            }
            else if (weekIndex > scheduleWeek)
            {
                scheduleTime = scheduleTime.AddDays(7 + scheduleWeek - weekIndex);
            }
            else
            {
                if (scheduleTime <= currentTime)
                    scheduleTime = scheduleTime.AddDays(7);
            }
        }
        return scheduleTime;
    }

    /// <summary>
    /// 計算時間
    /// </summary>
    private DateTime CalcDate(DateTime scheduleTime, R_Time timeData)
    {
        // A zero sDay means no day limit, and zero works the same way for month and year below. A
        // day later than sDay goes back to sDay and then forward a month: the 20th with sDay 5
        // becomes the 5th of the next month.
        if (timeData.sDay != 0)
        {
            if (scheduleTime.Day < timeData.sDay)
            {
                scheduleTime = scheduleTime.AddDays(timeData.sDay - scheduleTime.Day);
            }
            else if (scheduleTime.Day > timeData.sDay)
            {
                scheduleTime = scheduleTime.AddDays(timeData.sDay - scheduleTime.Day);
                scheduleTime = scheduleTime.AddMonths(1);
            }
        }
        if (timeData.sMonth != 0)
        {
            // Months work the same way, carrying into the next year when the month is already
            // past.
            if (scheduleTime.Month < timeData.sMonth)
            {
                scheduleTime = scheduleTime.AddMonths(timeData.sMonth - scheduleTime.Month);
            }
            else if (scheduleTime.Month > timeData.sMonth)
            {
                scheduleTime = scheduleTime.AddMonths(timeData.sMonth - scheduleTime.Month);
                scheduleTime = scheduleTime.AddYears(1);
            }
        }
        if (timeData.sYear != 0)
        {
            // A year already past sYear can never be met and yields DateTime.MinValue, which the
            // caller drops.
            if (scheduleTime.Year < timeData.sYear)
            {
                scheduleTime = scheduleTime.AddYears(timeData.sYear - scheduleTime.Year);
            }
            else if (scheduleTime.Year > timeData.sYear)
            {
                scheduleTime = DateTime.MinValue;
            }
        }
        if (timeData.eYear != 0)
        {
            // The end time is built from the e-fields. A time at or after it yields MinValue, and
            // so do fields that form no valid date, because the DateTime constructor throws.
            try
            {
                DateTime endTime
                    = new DateTime(timeData.eYear, timeData.eMonth, timeData.eDay, timeData.eHour, timeData.eMinute, 0);
                if (scheduleTime >= endTime)
                    scheduleTime = DateTime.MinValue;
            }
            catch
            {
                scheduleTime = DateTime.MinValue;
            }
        }
        return scheduleTime;
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
    }
}
