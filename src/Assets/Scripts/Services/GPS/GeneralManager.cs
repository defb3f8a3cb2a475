/*
 * Gives static access to scene loading and a shared processing overlay through the last
 * GeneralManager to run Awake, so one must exist in the current scene before any static call. Each
 * load spawns the fade-in prefab, waits one real-time second, then switches scenes; the next
 * scene's manager spawns the fade-out in its Awake.
 */
using JetBrains.Annotations;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GeneralManager : MonoBehaviour
{
    static GeneralManager instance;
    public GameObject loadingFadeInPrefab;
    public GameObject loadingFadeOUTPrefab;

    [SerializeField]
    private GameObject prefabProcessingScreen;
    static GameObject instanceProcessingScreen;

    private void Awake()
    {
        instance = this;
        Instantiate(loadingFadeOUTPrefab);
    }

    void Start()
    {
        Time.timeScale = 1;
        // Puts timeScale back to normal speed on each scene start and keeps the screen from
        // sleeping.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public static void LoadScene(string nameScene)
    {
        instance.StartCoroutine(instance.ProgramStarLoadScene(nameScene));
    }

    public static void RestartScene()
    {
        LoadScene(SceneManager.GetActiveScene().name);
    }

    public static void LoadMainMenu()
    {
        LoadScene("MainMenu");
    }

    public static void LoadLevelsMap()
    {
        LoadScene("LevelsMap");
    }

    public static void LoadGamePlay()
    {
        LoadScene("GamePlay");
    }

    public static void LoadCasino()
    {
        LoadScene("Casino");
    }

    public static void ShowProcessingScreen()
    {
        // The static reference outlives scene loads. If the overlay was destroyed with its scene,
        // Unity's null check passes and a new one is made.
        if (instanceProcessingScreen == null)
        {
            instanceProcessingScreen = Instantiate(instance.prefabProcessingScreen);
        }
    }

    public static void HideProcessingScreen()
    {
        if (instanceProcessingScreen != null)
        {
            Destroy(instanceProcessingScreen);
        }
    }

    public void GoToScreenMetaGame()
    {
        Debug.Log("Go to meta game");
    }

    System.Collections.IEnumerator ProgramStarLoadScene(string nameScene)
    {
        Instantiate(instance.loadingFadeInPrefab);
        // The wait uses real time, so the load still happens when timeScale is 0.
        yield return new WaitForSecondsRealtime(1);
        SceneManager.LoadScene(nameScene);
    }
}
