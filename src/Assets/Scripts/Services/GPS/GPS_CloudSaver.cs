/*
 * Keeps one Google Play Games saved game in step with local UserSaves data. Push, pull and delete
 * each first open the file through TryOpenCloudFile, which works only for a signed-in user, and
 * then continue in callbacks from the Play Games client. Push turns UserSaves into JSON, encodes
 * it as ASCII bytes and commits it; pull reads the bytes back into UserSaves. Callers hear results
 * only through the two events, which fire on success and failure alike.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Text;
using UnityEngine;

//Шаблон для синхронизации сохранений игрока через облачные сервисы Google PlayGame
public static class GPS_CloudSaver
{
    //название сохранения, отображается в провайдере
    private const string SAVE_NAME = "GeneralGameSave";
    private static readonly int PUSH_TIME_IN_MINUTES = 5; //периодичность обновления данных в облаке

    private static readonly string FIRST_RUN_ON_DEVICE_KEY = "IsFirstRunOnDevice"; //флаг был ли первый запуск на этом девайсе
    /// <summary>
    /// Starts at DateTime.MinValue, so the first PushByTimer call in a session always pushes.
    /// </summary>
    private static DateTime s_LastPushTime;

    public static event Action OnDataSavedInCloud; // событие в момент когда завершиться сохранение(попытка сохранения)
    public static event Action<bool> OnDataLoadedFromCloud; // событие в момент когда данные будут получены(попытка получения)

    /// <summary>
    /// Stored in PlayerPrefs; a missing key reads as 0, so a fresh install reports false.
    /// </summary>
    public static bool IsFirstRunPulledSaveFromCloud
    {
        get
        {
            return PlayerPrefs.GetInt(FIRST_RUN_ON_DEVICE_KEY) != 0;
        }
        set
        {
            PlayerPrefs.SetInt(FIRST_RUN_ON_DEVICE_KEY, value ? 1 : 0);
        }
    }

    private static ISavedGameClient savedGameClient
    {
        // Casts Social.Active, so PlayGamesPlatform must already be activated, as
        // GPS_Manager.InitAndSignIn does, or the cast throws InvalidCastException.
        get { return ((PlayGamesPlatform)Social.Active).SavedGame; }
    }

    /// <summary>
    /// методом можно заменить все обращения к сохранениям
    /// будет поддававать данные в облако раз в N минут
    /// будет применяться к оффилане версии в которой синхронизация важна только в промежуток времени
    /// когда игрок получает продшт
    /// </summary>
    public static void PushByTimer()
    {
        DateTime currentTime = System.DateTime.Now;
        TimeSpan timeSpan = currentTime.Subtract(s_LastPushTime);
        // The gap is cut down to whole minutes: 4 min 59 s gives 4 and skips the push, while 5 min
        // 0 s gives 5 and pushes. The stored time moves forward when a push starts, not when it
        // completes.
        int minuteUntilLastPush = (int)timeSpan.TotalMinutes;
        if (minuteUntilLastPush >= PUSH_TIME_IN_MINUTES)
        {
            //уйдет push данных в облко
            PushGameDataToCloud();
            //обновим время синхронизации
            s_LastPushTime = currentTime;
        }
    }

    private static bool TryOpenCloudFile(Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
        if (Social.localUser.authenticated)
        {
            // When versions conflict, the library keeps the copy with the longest playtime, and it
            // may serve the file from its cache.
            savedGameClient.OpenWithAutomaticConflictResolution(SAVE_NAME, GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, callback);
            return true;
        }
        // Returning false means no callback will come, so each caller raises its own failure event
        // at once.
        return false;
    }

    private static void SafeInvokeOnDataSavedInCloud()
    {
        if (OnDataSavedInCloud != null)
            OnDataSavedInCloud();
    }

    private static void SafeInvokeOnDataLoadedFromCloud(bool success)
    {
        if (OnDataLoadedFromCloud != null)
            OnDataLoadedFromCloud(success);
    }

    public static void PushGameDataToCloud()
    {
        Debug.Log("begin PushGameDataToCloud");
        if (!TryOpenCloudFile(OnCompleteOpenFileForPush))
        {
            Debug.Log("fail to PUSH cause not auth");
            // Raised even on failure; the event carries no status, so listeners cannot tell a
            // failed push from a successful one.
            SafeInvokeOnDataSavedInCloud();
        }
    }

    private static void OnCompleteOpenFileForPush(SavedGameRequestStatus status, ISavedGameMetadata data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            //получаем текущие сэйвы
            string savesAsJson = UserSaves.instance.GetSavedDataAsJsonString();

            //приобразуем в байты
            byte[] gameData = System.Text.Encoding.ASCII.GetBytes(savesAsJson);

            SavedGameMetadataUpdate updatedMetadata;
            //если впоследствии нужно будет обновить мету игры можно это сделать отсюда
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // Built with no fields set, so the commit carries only the new byte data.
            updatedMetadata = builder.Build();

            //коммитим
            savedGameClient.CommitUpdate(data, updatedMetadata, gameData, OnGameDataCommited);
        }
        else
        {
            Debug.Log("failed open file with status" + status.ToString());
            SafeInvokeOnDataSavedInCloud();
        }
    }

    private static void OnGameDataCommited(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            SafeInvokeOnDataSavedInCloud();
            Debug.Log("OnGameDataCommited");
        }
        else
        {
            Debug.Log("failed CommitGameDataToCloud with status: " + status.ToString());
            SafeInvokeOnDataSavedInCloud();
        }
    }

    public static void PullGameDataFromCloud()
    {
        Debug.Log("begin PullGameDataFromCloud");
        if (!TryOpenCloudFile(OnCompleteOpenFileForPull))
        {
            Debug.Log("fail to PULL cause not auth");
            SafeInvokeOnDataLoadedFromCloud(false);
        }
    }

    private static void OnCompleteOpenFileForPull(SavedGameRequestStatus status, ISavedGameMetadata data)
    {
        // Reading needs a successfully opened file; any failure reports false to pull listeners.
        if (status == SavedGameRequestStatus.Success)
        {
            //читаем бинарные данные
            savedGameClient.ReadBinaryData(data, OnGameDataPulled);
        }
        else
        {
            Debug.Log("failed PullGameDataFromCloud with status: " + status.ToString());
            SafeInvokeOnDataLoadedFromCloud(false);
        }
    }

    private static void OnGameDataPulled(SavedGameRequestStatus status, byte[] savedData)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // An empty cloud file leaves local saves untouched yet still reports success. The
            // bytes are decoded as ASCII to match the push encoding.
            if (savedData.Length > 0)
            {
                //если сохраненные данные не пусты, то все перезаписываем
                string serializedData = Encoding.ASCII.GetString(savedData);
                Debug.Log("Recerved from cloud saved data as json string: " + serializedData);
                UserSaves.instance.SetSavedDataFromJsonString(serializedData);
            }
            SafeInvokeOnDataLoadedFromCloud(true);
        }
        else
        {
            Debug.Log("failed read byte with status: " + status.ToString());
            SafeInvokeOnDataLoadedFromCloud(false);
        }
    }

    public static void DeleteDataInCloud()
    {
        Debug.Log("begin DeleteDataInCloud");
        if (!TryOpenCloudFile(OnCompleteOpenFileForDelete))
        {
            Debug.Log("fail to DELETE cause not auth");
            SafeInvokeOnDataLoadedFromCloud(false);
        }
    }


    /// <summary>
    /// Neither event fires from here, whether the open fails or Delete is called.
    /// </summary>
    private static void OnCompleteOpenFileForDelete(SavedGameRequestStatus status, ISavedGameMetadata data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            //если нужно - удаляем сохравение с облка
            savedGameClient.Delete(data);
        }
        else
        {
            Debug.Log("failed open file with status: " + status.ToString());
        }
    }
}
