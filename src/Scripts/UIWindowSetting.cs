/*
 * A settings window whose arrow buttons step the language through LocalizationFacade and whose
 * close button hides the window through CallBackHideDestoyWindow. While enabled, it listens to
 * LocalizationFacade.OnLanguageChanged and refreshes the language icon and name each time the
 * event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowSetting : UIWindow
{
    public Button buttonClose;
    public Button buttonNextLanguage;
    public Button buttonPreviousLanguage;
    public Image languageImage;
    public Text languageNameLabel;
    public Button[] buttonsForSettingSound;
    public Button[] buttonsForSettingMusic;

    protected override void Start()
    {
        base.Start();
        buttonClose.onClick.AddListener(OnClickClose);
        buttonNextLanguage.onClick.AddListener(OnClickNextLang);
        buttonPreviousLanguage.onClick.AddListener(OnClickPreviousLang);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribing here and unsubscribing in OnDisable stops the event from calling into a
        // disabled or destroyed window.
        LocalizationFacade.OnLanguageChanged += UpdateLanguageView;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LocalizationFacade.OnLanguageChanged -= UpdateLanguageView;
    }

    private void OnClickClose()
    {
        CloseWindow();
    }

    private void OnClickNextLang()
    {
        LocalizationFacade.NextLanguage();
    }

    private void OnClickPreviousLang()
    {
        LocalizationFacade.PreviousLanguage();
    }

    private void UpdateLanguageView()
    {
        // Either view element may be unassigned, so each one is updated only when present.
        if (languageImage != null)
        {
            languageImage.sprite = LocalizationFacade.CurrentLanguageIcon;
        }

        if (languageNameLabel != null)
        {
            languageNameLabel.text = LocalizationFacade.CurrentLanguageName;
        }
    }

    private void CloseWindow()
    {
        CallBackHideDestoyWindow();
    }

}
