/*
 * Wires the main menu buttons to the levels map, the settings window and the shop, and answers
 * Escape with a quit confirmation window. While that window is open the component disables itself,
 * so Update stops polling Escape. The callback given to MakeWindow quits and re-enables it, and
 * the OnClickNot handler OnWindowConfirmClickNot re-enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : MonoBehaviour
{
    public Button buttonPlay;
    public Button buttonShop;
    public Button buttonSetting;

    void Start()
    {
        buttonPlay.onClick.AddListener(() => { GeneralManager.LoadLevelsMap(); });
        buttonSetting.onClick.AddListener(() =>
        {
            UIFactory.MakeWindow(ID_Window.WindowSetting, () => { });
        });
        buttonShop.onClick.AddListener(() =>
        {
            UIFactory.MakeWindow(ID_Window.UIWindowShop);
        });

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Disabling first keeps repeated Escape presses from stacking more confirmation
            // windows.
            this.enabled = false;
            GameObject newWindow = UIFactory.MakeWindow(ID_Window.UIWindowConfirm, () =>
            {
                Debug.Log("Quit from Application executed");
                Application.Quit();
                this.enabled = true;
            });
            UIWindowConfirm confirm = newWindow.GetComponent<UIWindowConfirm>();
            confirm.textMessage.text = LocalizationFacade.GetTextById(idQuitQuestion);
            confirm.OnClickNot += OnWindowConfirmClickNot;
        }
    }

    void OnWindowConfirmClickNot()
    {
        Debug.Log("Quit from Application canceled");
        this.enabled = true;
    }

    const string idQuitQuestion = "QuitQuestion";
}
