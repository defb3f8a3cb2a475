/*
 * Runs the casino prize wheel. It fills the reel slots with random prizes drawn from prize groups,
 * charges for a spin and animates the wheel. It then awards the prize that a slot last reported
 * through its OnPointerEnter event. That event stores selectedPrize and indexSelectedSlot, and
 * ProgrammRotating reads both only after the animation ends, so the award is whichever slot was
 * entered last. On a first visit, a chain of tutorial tasks runs before the buttons are released.
 * NextPrizeMustBeIt lets other code set up the next result in advance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowCasino : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts, such as the tutorial tasks, reach the window through it.
    /// </summary>
    public static UIWindowCasino instance;
    public PriceBySpins priceOneRotate;

    public SlotReeelOfCasino[] slots;
    public enum ID_Prize_Type
    {
        Money,
        Spin,
        Resurrection,
        SpellCount,
    }
    [System.Serializable]
    public struct Prize
    {
        public string name;
        public ID_Prize_Type type;
        public ID_Spell id_spell;
        public int count;
        /// <summary>
        /// Adds count to the saved value that matches type. id_spell is read only for SpellCount,
        /// where count spells of that id are added.
        /// </summary>
        public void GivePrizeToPlayer()
        {
            Debug.Log("Give prize = " + name);
            switch (type)
            {
                case ID_Prize_Type.Money:
                    UserSaves.instance.Money += count;
                    break;
                case ID_Prize_Type.Resurrection:
                    UserSaves.instance.CountResurrection += count;
                    break;
                case ID_Prize_Type.Spin:
                    UserSaves.instance.Spins += count;
                    break;
                case ID_Prize_Type.SpellCount:
                    UserSaves.instance.AddCountSpell(id_spell, count);
                    break;
            }
        }
    }
    [System.Serializable]
    public struct PrizeGroup
    {
        public string name;
        /// <summary>
        /// Number of slots this group fills, taken in group order; see ChooseRandomPrizes.
        /// </summary>
        public int countPrizesFromThisGroup;
        public Prize[] prizes;
        public Prize GetRandomPrize()
        {
            // Uniform pick with replacement, because the integer Random.Range excludes its upper
            // bound. An empty prizes array leaves no valid index, so this line fails.
            return prizes[Random.Range(0, prizes.Length)];
        }
    }
    [SerializeField]
    public PrizeGroup[] prizeGroups;
    public Sprite spriteIcomCoin;
    public Sprite spriteIconSpin;
    public Sprite spriteIconResurrection;
    public ConfigWeaponsList configSpells;

    public Button buttonExecuteRotate;
    public Button buttonReFillReel;
    public Button buttonToMenu;
    public Button buttonToShop;
    public Text textCountSpins;


    public Animator anim;
    /// <summary>
    /// Updated by slot pointer-enter events, and read once a spin finishes to decide what is
    /// awarded and where the glow is placed.
    /// </summary>
    private Prize selectedPrize;
    private int indexSelectedSlot;
    public GameObject prefabGlowSegment;

    /// <summary>
    /// Full wheel animation time in seconds: the coroutine waits timeUntilMaxSpeed, applies the
    /// random offset, then waits the remaining 3.533 s.
    /// </summary>
    private const float timeRotateReel = 4.033f;
    private const float timeUntilMaxSpeed = 0.5f;

    public AudioSource soundSpin;
    public AudioSource soundClick;

    public TaskMove prizeIndicator;

    /// <summary>
    /// Set by NextPrizeMustBeIt; while it is true the random offset is skipped. It is cleared at
    /// the end of each spin.
    /// </summary>
    private bool fakePrizeRandomazer;

    public GameObject prefabGirlAndCasino;

    public TutorialTaskBase[] prefabsOfTutorial;
    private int countCompletedTutors;

    private void Awake()
    {
        instance = this;
        prizeIndicator.gameObject.SetActive(false);
    }
    private void Start()
    {
        // Until the saved flag is set, every button except spin is locked and tutorial tasks start
        // one at a time from prefabsOfTutorial, which then needs at least one entry.
        if (!UserSaves.instance.GetAbstractStringState("CasinoTutorCompleted"))
        {
            SetInteractibleButtons(false);
            buttonExecuteRotate.interactable = true;
            TryCreateCurrentTaskTutor();
        }
         
        Instantiate(prefabGirlAndCasino);

        buttonToMenu.onClick.AddListener(() =>
        {
            SetInteractibleButtons(false);
            GeneralManager.LoadGamePlay();
            GPS_CloudSaver.PushGameDataToCloud();
        });

        buttonExecuteRotate.onClick.AddListener(() =>
        {
            // Buttons are locked before the coroutine starts, so no second spin, refill or exit
            // can overlap; ProgrammRotating unlocks them at the end. Without enough to pay, the
            // buy-spins window opens instead.
            if (priceOneRotate.EnoughForPurchase)
            {
                SetInteractibleButtons(false);
                anim.SetTrigger("Rotate");
                StartCoroutine(ProgrammRotating());
                priceOneRotate.TakePaid();
                soundSpin.Play();
            }
            else
            {
                UIFactory.MakeWindow(ID_Window.UIWindowBuySpins);
            }
        });
        buttonReFillReel.onClick.AddListener(() =>
        {
            FillSlotsByRandom();
        });
        buttonToShop.onClick.AddListener(() =>
        {
            buttonToMenu.gameObject.SetActive(false);
            soundClick.Play();
            SetInteractibleButtons(false);
            // The menu button stays hidden while the shop is open; OnCoseWindowShop shows it again
            // and unlocks the buttons when the shop closes.
            UIFactory.MakeWindow(ID_Window.UIWindowShop, OnCoseWindowShop);
        });

        FillSlotsByRandom();

        for (int i = 0; i < slots.Length; i++)
        {
            // Each slot reports its prize and index when entered, and this feeds selectedPrize and
            // indexSelectedSlot.
            slots[i].OnPointerEnter += OnPointerEnterToSlot;
        }
        // Keeps the spin counter text in step with the saved spin count.
        UserSaves.instance.OnSpinsChanged += OnSpinsChanged;
        UpdateCountSpins();
    }


    void TryCreateCurrentTaskTutor()
    {
        // countCompletedTutors doubles as the index of the next tutorial prefab.
        TutorialTaskBase newTask = Instantiate(prefabsOfTutorial[countCompletedTutors]);
        newTask.OnCallBack += TaskCompleted;
    }
    void TaskCompleted()
    {
        countCompletedTutors++;
        // Once every tutorial prefab has reported completion, the flag is saved so Start skips the
        // tutorial next time.
        if (countCompletedTutors == prefabsOfTutorial.Length)
        {
            UserSaves.instance.SetAbstractStringState(true, "CasinoTutorCompleted");
            SetInteractibleButtons(true);
        }
        else
        {
            TryCreateCurrentTaskTutor();
        }
    }

    public void NextPrizeMustBeIt(Prize prize)
    {
        fakePrizeRandomazer = true;
        // Places the given prize on slot 5, which needs at least six slots, and suppresses the
        // random offset for the next spin.
        slots[5].Fill(prize, GetSpriteOfPrize(prize), 5);
    }
    public void SetInteractibleButtons(bool active)
    {
        buttonReFillReel.interactable = active;
        buttonToMenu.interactable = active;
        buttonExecuteRotate.interactable = active;
        buttonToShop.interactable = active;
    }
    void OnCoseWindowShop()
    {
        buttonToMenu.gameObject.SetActive(true);
        SetInteractibleButtons(true);
    }
    void OnSpinsChanged()
    {
        UpdateCountSpins();
    }
    void UpdateCountSpins()
    {
        textCountSpins.text = UserSaves.instance.Spins.ToString();
    }
    private void OnPointerEnterToSlot(Prize prize, int _indexSlot)
    {
        selectedPrize = prize;
        indexSelectedSlot = _indexSlot;
    }

    private void FillSlotsByRandom()
    {
        var prizes = ChooseRandomPrizes();
        // Loops over the prizes actually chosen. These can be fewer than the slots when the group
        // counts add up to less, and any slot past that count is not refilled.
        for (int i = 0; i < prizes.Length; i++)
        {
            slots[i].Fill(prizes[i], GetSpriteOfPrize(prizes[i]), i);
        }
    }

    private Prize[] ChooseRandomPrizes()
    {
        List<Prize> result = new List<Prize>();
        // Groups are walked in order, each adding countPrizesFromThisGroup picks, until every slot
        // is covered. Example: counts 3, 3, 4 with 8 slots give 3 + 3 + 2 prizes, so the third
        // group is cut short. Picks can repeat.
        for (int groupNumber = 0; groupNumber < prizeGroups.Length; groupNumber++)
        {
            for (int numPrize = 0; numPrize < prizeGroups[groupNumber].countPrizesFromThisGroup; numPrize++)
            {
                result.Add(prizeGroups[groupNumber].GetRandomPrize());
                if (result.Count == slots.Length)
                    return result.ToArray();
            }
        }
        return result.ToArray();
    }


    Sprite GetSpriteOfPrize(Prize prize)
    {
        if (prize.type == ID_Prize_Type.Money)
        {
            return spriteIcomCoin;
        }
        else if (prize.type == ID_Prize_Type.Resurrection)
        {
            return spriteIconResurrection;
        }
        else if (prize.type == ID_Prize_Type.Spin)
        {
            return spriteIconSpin;
        }
        else if (prize.type == ID_Prize_Type.SpellCount)
        {
            // Spell prizes use the spell's own sprite, looked up in configSpells by id_spell.
            return configSpells.DictSpells[prize.id_spell].sprite;
        }
        // Any other type falls back to the coin icon.
        return spriteIcomCoin;
    }

    IEnumerator ProgrammRotating()
    {
        yield return new WaitForSeconds(timeUntilMaxSpeed);

        if (!fakePrizeRandomazer)
        {
            //Rotate reel in random side
            anim.transform.Rotate(0, 0, Random.Range(-360, 360));
        }

        yield return new WaitForSeconds(timeRotateReel - timeUntilMaxSpeed);
        //finishing work
        GameObject go = Instantiate(prefabGlowSegment, anim.transform);
        go.transform.localPosition = Vector2.zero;
        // The glow is turned to the selected slot's angle. With 8 slots each step is 45 degrees,
        // so slot 3 sits at 135 degrees.
        float stepRotate = 360f / slots.Length;
        go.transform.localEulerAngles = new Vector3(0, 0, stepRotate * indexSelectedSlot);
        yield return new WaitForSeconds(1f);
        // The prize icon starts at the chosen slot's image and flies to the shop button; the award
        // waits for that move to finish.
        prizeIndicator.gameObject.transform.position = slots[indexSelectedSlot].imageItem.transform.position;
        prizeIndicator.spriteRender.sprite = GetSpriteOfPrize(selectedPrize);
        yield return StartCoroutine(prizeIndicator.ProgramMoveToPos(buttonToShop.transform.position));

        SetInteractibleButtons(true);
        // The award, the refill and the callback all come after the buttons are unlocked.
        // OnCompleteRotate lets outside code react once a spin is fully done.
        selectedPrize.GivePrizeToPlayer();
        FillSlotsByRandom();
        fakePrizeRandomazer = false;
        if (OnCompleteRotate != null)
            OnCompleteRotate();
    }
    public System.Action OnCompleteRotate;
}
