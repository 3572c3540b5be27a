/*
 * Keeps each timer's last reset time in a dictionary that is loaded from a binary file on first
 * use of the class and written back on every reset. Remaining time is the stored reset time plus
 * the timer's duration minus DateTime.Now, floored at zero. Callers reach timers either directly
 * or by id string.
 */
using System;
using System.IO;
using UnityEngine;

public class Timers
{
    private static TimerData timerData = LoadTimerData();

    public static void ResetTimer(Timer timer)
    {
        if (timer != Timer.UNDEFINED)
        {
            // Stores the local clock in ticks; a repeated reset overwrites the previous start.
            timerData.TimerValues[timer.Id] = DateTime.Now.Ticks;
        }

        // Saving happens even for UNDEFINED, rewriting unchanged data.
        Save();
    }

    public static void ResetTimer(String id)
    {
        ResetTimer(GetTimer(id));
    }

    /// <summary>
    /// Remaining time
    /// </summary>
    /// <returns>The number of remaining Ticks, zero if the timer has expired</returns>
    public static long GetRemaining(Timer timer)
    {
        var timerValue = GetTimerValue(timer);
        // A 10 minute timer reset 4 minutes ago yields 6 minutes of ticks. A timer never reset has
        // value 0, so DateTime(duration) lies far in the past and the result is 0.
        var timeSpan = new DateTime(timerValue + timer.Duration) - DateTime.Now;
        return Math.Max(0, timeSpan.Ticks);
    }

    public static long GetRemaining(String id)
    {
        return GetRemaining(GetTimer(id));
    }

    private static long GetTimerValue(Timer timer)
    {
        if (timerData.TimerValues.ContainsKey(timer.Id))
        {
            return timerData.TimerValues[timer.Id];
        }
        // Zero marks a timer that has never been reset.
        return 0;
    }

    private static Timer GetTimer(String id)
    {
        var match = Timer.UNDEFINED;
        foreach (var timer in Timer.Values)
        {
            // No break: the last timer with a matching id is kept.
            if (timer.Id == id)
            {
                match = timer;
            }
        }

        if (match == Timer.UNDEFINED)
        {
            Debug.LogWarning("No timer found for id " + id);
        }
        return match;
    }

    private const string TIMER_DATA_FILE = "game.data";
    private static string GetFilePath()
    {
        return Application.persistentDataPath + "/" + TIMER_DATA_FILE;
    }

    private static TimerData LoadTimerData()
    {
        TimerData timerData = null;

        var dataLoaded = false;
        // On tvOS nothing is read, so timers start empty on each launch.
        if (Application.platform == RuntimePlatform.tvOS)
        {
        }
        else if (File.Exists(GetFilePath()))
        {
            try
            {
                // Layout: an Int32 count, then for each entry a length-prefixed string id and an
                // Int64 tick value, matching Save.
                using (var reader = new BinaryReader(File.Open(GetFilePath(), FileMode.Open)))
                {
                    timerData = new TimerData();
                    var count = reader.ReadInt32();
                    for (var i = 0; i < count; i++)
                    {
                        var id = reader.ReadString();
                        timerData.TimerValues[id] = reader.ReadInt64();
                    }
                }
                dataLoaded = true;
            }
            catch (Exception)
            {
                // An unreadable or truncated file is replaced by empty data, so every timer reads
                // as expired.
                Debug.LogWarning("Unable to load TimerData, creating a new one instead");
                dataLoaded = false;
            }
        }
        if (!dataLoaded || timerData == null)
        {
            timerData = new TimerData();
        }

        return timerData;
    }

    public static void Save()
    {
        Save(timerData);
    }
    private static void Save(TimerData timerData)
    {
        if (Application.platform == RuntimePlatform.tvOS)
        { }
        else
        {
            using (var writer = new BinaryWriter(File.Create(Application.persistentDataPath + "/" + TIMER_DATA_FILE)))
            {
                writer.Write(timerData.TimerValues.Count);
                foreach (var entry in timerData.TimerValues)
                {
                    writer.Write(entry.Key);
                    writer.Write(entry.Value);
                }
            }
        }
    }
}
