/*
 * Base for every mission: subclasses set the text fields and reward in their constructors and
 * react to events through OnMissionEvent. The UI reads upper-cased text and a rounded percentage
 * from it.
 */
using System;
using SmartLocalization;
using UnityEngine;

[Serializable]
public abstract class Mission
{
    protected String missionText;
    protected String rewardText;

    /// <summary>
    /// Return true when the event changed this mission; MissionManager.LaunchEvent then shows
    /// status or, if Completed is set, completes it.
    /// </summary>
    public abstract bool OnMissionEvent(MissionEvent missionEvent);

    public Mission()
    {
        difficulty = MissionDifficulty.EASY;
    }

    public int RewardCoins { get; protected set; }

    public bool Completed { get; protected set; }
    
    public MissionDifficulty difficulty { get; protected set; }

    public virtual bool OnPersonSave()
    {
        return false;
    }

    public virtual float Progress
    {
        get { return Completed ? 1.0f : 0.0f; }
        set { }
    }

    public virtual string MissionText
    {
        get { return ToUpper(missionText); }
    }

    public virtual string RewardText
    {
        get { return ToUpper(rewardText); }
    }

    public virtual string ProgressText
    {
        // For example, 2/3 progress becomes 66.67 and rounds to "67".
        get { return Math.Round(Progress*100).ToString(); }
        set { }
    }

    private String ToUpper(String inputString)
    {
        string retVal = string.Empty;
        foreach (var c in inputString)
        {
            retVal += char.ToUpper(c);
        }
        return retVal;
    }

    public virtual bool IsEnabled()
    {
        return true;
    }

    protected String BuildMissionText(string localizedKey, string replaceValue)
    {
        String retVal = LanguageManager.Instance.GetTextValue(localizedKey);

        // Every "{}" in the localized text is replaced, and text without one comes back unchanged.
        retVal = retVal.Replace("{}", replaceValue);

        return retVal;
    }


}
