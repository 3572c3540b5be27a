using UnityEngine;
using CydeVik.Log;
using System;

public class DisableByDateRange : MonoBehaviour
{

    public enum Type
    {
        CHRISTMAS
    }

    public Type type;
    private DateTime startDate1;
    private DateTime endDate1;
    private DateTime startDate2;
    private DateTime endDate2;
    private bool dateRangeActive = false;

    void Awake()
    {
        //the date range is set depending on the Type
        switch (type)
        {
            case Type.CHRISTMAS:
                startDate1 = new DateTime(DateTime.Now.Year, 12, 1);
                endDate1 = new DateTime(DateTime.Now.Year + 1, 1, 6);

                startDate2 = new DateTime(DateTime.Now.Year - 1, 12, 15);
                endDate2 = new DateTime(DateTime.Now.Year, 1, 6);
                break;
        }

        //then check if the current date is in range
        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day); //we need to strip out the time from the datetime object
        if (((now.CompareTo(startDate1) >= 0 && now.CompareTo(endDate1) <= 0) || (now.CompareTo(startDate2) >= 0 && now.CompareTo(endDate2) <= 0)))
        {
            DebugLog.Log("Date range detected");
            dateRangeActive = true;

        }
        else
        {
            DebugLog.Log("Date range not detected");
            dateRangeActive = false;
            gameObject.SetActive(false);
        }
    }

    public bool IsDateRangeActive()
    {
        return dateRangeActive;
    }
}
