/*
 * Shows a timer's remaining time in a Text, refreshing at most every refreshRate seconds. The
 * remaining ticks are treated as a DateTime and formatted with a literal or localized format
 * string. If useZeroTimeFormat is set, a separate format applies once the timer reaches zero.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class TimerCountdown : MonoBehaviour
{
    public bool useZeroTimeFormat;
    
    public string timerId;

    private Text text;

    /// <summary>
    /// See supported formats from https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings#using-standard-dateonly-timeonly-datetime-and-datetimeoffset-format-strings
    /// </summary>
    public String timeformat = "H:mm:ss";
    /// <summary>
    /// See more information from timeformat.
    /// </summary>
    public String timeformatLocalizedKey = string.Empty;

    /// <summary>
    /// See supported formats from https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings#using-standard-dateonly-timeonly-datetime-and-datetimeoffset-format-strings
    /// </summary>
    public String zeroTimeFormat = string.Empty;
    /// <summary>
    /// See more information from timeformat.
    /// </summary>
    public String zeroTimeFormatLocalizedKey = string.Empty;

    public float refreshRate = 0.1f;

    /// <summary>
    /// Starting at -1 makes the first Update refresh immediately.
    /// </summary>
    private float lastRefresh = -1f;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > lastRefresh + refreshRate)
        {
            var remaining = Timers.GetRemaining(timerId);

            var format = string.Empty;
            // In both branches, a localized key that is not empty takes precedence over the
            // literal format.
            if (remaining <= 0 && useZeroTimeFormat)
            {
                if (!string.IsNullOrEmpty(zeroTimeFormatLocalizedKey))
                {
                    format = LanguageManager.Instance.GetTextValue(zeroTimeFormatLocalizedKey);
                }
                else
                {
                    format = zeroTimeFormat;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(timeformatLocalizedKey))
                {
                    format = LanguageManager.Instance.GetTextValue(timeformatLocalizedKey);
                }
                else
                {
                    format = timeformat;
                }
            }

            // A remaining time of 90 seconds is 900,000,000 ticks, which becomes 00:01:30 on the
            // first day of year one, so "H:mm:ss" prints "0:01:30".
            text.text = new DateTime(remaining).ToString(format);

            // Uses scaled game time, so refreshes slow down or stop when Time.timeScale is
            // reduced.
            lastRefresh = Time.time;
        }
    }
}
