/*
 * Reports scores to leaderboards and opens the leaderboard UI through Unity's Social API. Each
 * public method first checks that the local user is authenticated and otherwise only writes a log
 * line. The one-argument overload always targets the stars_lvl board and logs the result through
 * OnReport. The three-argument overload takes any table id and passes the caller's callback
 * straight to Social.ReportScore.
 */
using UnityEngine;
using System;

public static class GPS_LeaderBoard
{

    private static bool localUserAuthenticated
    {
        get
        {            
            // This is read on every call rather than stored, so a sign-in that finishes later is
            // seen by the next report.
            return Social.localUser.authenticated;
        }
    }   

    private static string leaderBoardId
    {
        get
        {           
            return GPGSIds.leaderboard_stars_lvl;
        }
    }

    public static void ReportValueToLeaderBoard(long _value)
    {
        if (localUserAuthenticated)
        {
            // The lambda captures _value so OnReport can put the reported score in its log.
            Social.ReportScore(_value, leaderBoardId, (success) => OnReport(success, _value));
        }
        else
        {
            Debug.Log("value did not reported cause not authenticated. Table: " + leaderBoardId + " value: " + _value);
        }

    }
    /// <summary>
    /// for report in other table
    /// </summary>
    /// <param name="_value"></param>
    /// <param name="idTable"></param>
    public static void ReportValueToLeaderBoard(long _value, string idTable, Action<bool> callBack)
    {
        if (localUserAuthenticated)
        {
            Social.ReportScore( _value, idTable, callBack);
        }
        else
        {
            Debug.Log("value did not reported cause not authenticated. Table: " + idTable + " value: " + _value);
        }

    }


    public static void ShowUI()
    {
        if (localUserAuthenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("LeaderboardUI did not showed cause not authenticated.");
        }

    }

    private static void OnReport(bool success, long _value)
    {
        if (success)
            Debug.Log("success report score to board stars_lvl :" + _value);

        else
            Debug.Log("fail report score to board stars_lvl");
    }
}
