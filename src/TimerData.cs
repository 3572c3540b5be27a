/*
 * Holds the start ticks for each timer, which Timers reads, updates and writes to disk.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TimerData
{

    public TimerData()
    {
        TimerValues = new Dictionary<String, long>();
    }

    /// <summary>
    /// Maps a unique identifier of a timer to its latest invocation time
    /// </summary>
    public IDictionary<String, long> TimerValues { get; private set; }
}
