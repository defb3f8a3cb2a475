/*
 * A rating window in which clicking a star lights every star up to it. The Yes button opens the
 * store page for the current platform and then closes the window, and No only closes it. Awake
 * caches each star's Image and preselects index 4. Start wires the click handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UIWindowRateUs : UIWindow 
{
    public Button buttonYes;
    public Button buttonNot;
    public Button[] buttonsStar;
    private System.Collections.Generic.IEnumerable<Image> imagesStar;
    public Sprite spriteDisabledStar;
    public Sprite spriteEnabledStar;

#pragma warning disable 0649
    [Header("StorePage Links")]
    [SerializeField] string m_AppStoreAppUrl = string.Empty;

    [SerializeField] string m_GooglePlayAppUrl = string.Empty;
#pragma warning restore 0649

    private string StorePageAppUrl
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return m_GooglePlayAppUrl;
                case RuntimePlatform.IPhonePlayer:
                    return m_AppStoreAppUrl;
                // Other platforms, including the editor, get an empty URL.
                default:
                    return string.Empty;
            }
        }
    }

    void Awake()
    {
        // The query is lazy, so each ElementAt call reruns GetComponent on the buttons up to that
        // index.
        imagesStar = buttonsStar.Select(a => a.GetComponent<Image>());
        OnClickStar(4);
    }

    protected override void Start()
    {
        base.Start();
        for (int i = 0; i < buttonsStar.Length; i++)
        {
            // Copying i gives each lambda its own index instead of the loop's final value.
            int index = i;
            buttonsStar[i].onClick.AddListener(() => { OnClickStar(index); });
        }
        buttonYes.onClick.AddListener(() =>
        {
            Application.OpenURL(StorePageAppUrl);
            CallBackHideDestoyWindow();
        });
        buttonNot.onClick.AddListener(() =>
        {
            CallBackHideDestoyWindow();
        });
    }

    private void OnClickStar(int indexStar)
    {
        for (int i = 0; i < buttonsStar.Length; i++)
        {
            // Stars at or below the clicked index get the enabled sprite. For example, index 2
            // lights stars 0, 1 and 2.
            imagesStar.ElementAt(i).sprite = i > indexStar ? spriteDisabledStar : spriteEnabledStar;
        }
    }
}
