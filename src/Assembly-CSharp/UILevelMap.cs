/*
 * Drives the season and level map, where the viewed season can differ from the saved selected
 * season. Setting ViewSeasonIndex redraws the level buttons, season arrows and marks, and pushes
 * the index to the background and the season label. Level and season events from UserSaves redraw
 * the buttons, the arrows step the viewed season, and clicking a level saves it with the viewed
 * season as the selection before loading gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class UILevelMap : MonoBehaviour
{
    public ButtonLevel[] buttonsLevel;
    public Button buttonNextSeason;
    public Button buttonPreviousSeason;
    public Image[] selectSeasonMarks;
    public Sprite spriteEnabledSeason;
    public Sprite spriteDisabledSeason;
    
    public Button buttonSetting;
    public Button buttonShop;
    public Button buttonPlay;

    [SerializeField] private SeasonNumber m_SeasonNumberLevel;
    [SerializeField] private BG_Of_Season m_BgOfSeason;

    /// <summary>
    /// Stays at -1 until Awake assigns the saved season through the setter.
    /// </summary>
    private int m_ViewSeasonIndex=-1;
    /// <summary>
    /// Setting this redraws the map; the background and the season label are optional and are
    /// skipped when unassigned.
    /// </summary>
    private int ViewSeasonIndex
    {
        get { return m_ViewSeasonIndex; }
        set
        {
            m_ViewSeasonIndex = value;
            UpdateUI();

            if (m_BgOfSeason)
                m_BgOfSeason.SelectedSeasonIndex = value;
            if ( m_SeasonNumberLevel)
                m_SeasonNumberLevel.UpdateText(value);
  
            
        }
    }
    private UserSaves userSaves
    {
        get { return UserSaves.instance; }
    }

    void Awake()
    {
        userSaves.OnChangeSelectedLevel += OnSelectedLevelChanged;
        userSaves.OnChangeSelectedSeason += OnSelectedSeasonChanged;

        buttonPlay.onClick.AddListener(() => { GeneralManager.LoadGamePlay(); });
        buttonShop.onClick.AddListener(() => { UIFactory.MakeWindow(ID_Window.UIWindowShop); });
        buttonSetting.onClick.AddListener(() => { UIFactory.MakeWindow(ID_Window.WindowSetting); });

        buttonNextSeason.onClick.AddListener(OnNextSeasonClick);
        buttonPreviousSeason.onClick.AddListener(OnPrevSeasonClick);

        for (int i = 0; i < buttonsLevel.Length; i++)
        {
            // Copies the loop index so each listener captures its own level number rather than the
            // shared loop variable.
            int levelIndex = i;
            buttonsLevel[i].targetButton.onClick.AddListener(() => { OnClickButtonLevel(levelIndex); });
        }


        // Goes through the setter so the first draw also updates the background and the season
        // label.
        ViewSeasonIndex = userSaves.IndexSelectedSeason;
    }

    private void OnDestroy()
    {
        userSaves.OnChangeSelectedLevel -= OnSelectedLevelChanged;
        userSaves.OnChangeSelectedSeason -= OnSelectedSeasonChanged;
    }

    private void UpdateUI()
    {
        for(int i = 0;i< buttonsLevel.Length;i++)
        {
            ButtonLevel thisButton = buttonsLevel[i];
            // Selected takes priority over opened: the saved selection gets the selected sprite,
            // other opened levels get the unlocked sprite with stars, and the rest are locked
            // without setting stars.
            if (userSaves.IsSelected(i, ViewSeasonIndex))
            {
                thisButton.Select();
                thisButton.SetStarsCount(userSaves.GetCountStarsForLevel(i, ViewSeasonIndex));
            }
            else if (userSaves.IsOpened(i, ViewSeasonIndex))
            {
                thisButton.Unlock();
                thisButton.SetStarsCount(userSaves.GetCountStarsForLevel(i, ViewSeasonIndex));
            }
            else
            {
                thisButton.Lock();
            }
        }

        // At season 0 the previous arrow's graphic is hidden; the next arrow is interactable only
        // while the viewed season is below the last opened one, e.g. viewing 1 with last open 2
        // allows next.
        buttonPreviousSeason.targetGraphic.enabled = m_ViewSeasonIndex > 0;
        buttonNextSeason.interactable = m_ViewSeasonIndex < userSaves.IndexLastOpenSeason;
        
        for (int i = 0; i < selectSeasonMarks.Length; i++)
        {
            Sprite markSprite = (m_ViewSeasonIndex == i) ? spriteEnabledSeason : spriteDisabledSeason;
            selectSeasonMarks[i].sprite = markSprite;
        }
    }

    private void OnSelectedLevelChanged(int selectedLevel)
    {
        UpdateUI();
    }

    private void OnSelectedSeasonChanged(int seletedSeason)
    {
        UpdateUI();
    }

    private void OnNextSeasonClick()
    {
        ViewSeasonIndex++;
        UpdateUI();
    }

    private void OnPrevSeasonClick()
    {
        ViewSeasonIndex--;
        UpdateUI();
    }

    /// <summary>
    /// Commits the viewed season as the selected season, so the saved level index refers to that
    /// season.
    /// </summary>
    private void OnClickButtonLevel(int indexButton)
    {
        userSaves.IndexSelectedLevel = indexButton;
        userSaves.IndexSelectedSeason = ViewSeasonIndex;


        
        GeneralManager.LoadGamePlay();
    }
}
