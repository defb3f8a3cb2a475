/*
 * Sets up Play Games with saved games enabled, on the first call only. It then reports through
 * callBack whether the user is signed in, at once if already authenticated, otherwise after
 * Authenticate finishes.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;

public static class GPS_Manager
{
    static bool isInited = false;
    public static void InitAndSignIn(Action<bool> callBack)
    {
        if (!isInited)
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            isInited = true;
        }

        if (Social.localUser.authenticated)
        {
            callBack.Invoke(true);
        }
        else
        {
            SignIn(callBack);
        }
    }

    private static void SignIn(Action<bool> callBack)
    {
        Social.localUser.Authenticate(callBack);
    }
}
