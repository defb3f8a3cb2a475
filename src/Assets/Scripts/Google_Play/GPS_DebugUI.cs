/*
 * Debug hooks for Google Play services. Each public method makes one call to GPS_Manager,
 * GPS_CloudSaver or GPS_LeaderBoard and, where that call takes a callback, logs whether it
 * succeeded.
 */
using System;
using UnityEngine;

public class GPS_DebugUI : MonoBehaviour
{
    public void Init()
    {
        GPS_Manager.InitAndSignIn((success) =>
        {
            if (success)
                Debug.Log("success signin");
            else
                Debug.Log("failed signin");
        });
    }
    public void PUSH()
    {
        GPS_CloudSaver.PushGameDataToCloud();
    }

    public void PULL()
    {
        GPS_CloudSaver.PullGameDataFromCloud();
    }

    public void DELETE()
    {
        GPS_CloudSaver.DeleteDataInCloud();
    }

    public void ReportValueToLeaderBoard()
    {
        string keyTable = GPGSIds.leaderboard_stars_lvl; //всего собранно звёзд
        // Range with int bounds leaves out the maximum, so the test score is 0 to 99.
        int randVal = UnityEngine.Random.Range(0, 100);

        Debug.Log("test random score = " + randVal);
        // If no user is signed in, this overload only writes a log line, so the callback below
        // never runs.
        GPS_LeaderBoard.ReportValueToLeaderBoard(randVal, keyTable, (success)=>
        {
            if (success)
                Debug.Log("success add score");
            else
                Debug.Log("failure add score");
        });
    }

    public void SHOW_LEADER_BOARD()
    {
        GPS_LeaderBoard.ShowUI();
    }
}
