/*
 * Base class for one shop tab bound to a toggle. Turning the toggle on builds the tab's items
 * through the subclass's InstantiateContentTap, and turning it off destroys them. As a plain
 * serializable class, it runs its frame delays as coroutines on the owning UIWindowShop. Init must
 * therefore be called with that manager before anything else, and Init is also where listItems is
 * created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public abstract class ShopTap
{
    public GameObject prefabItem;
    public Transform rootContent;
    public GameObject[] additionalWindows;
    public GameObject maskHideContent;
    public Toggle toggleTap;

    protected List<GameObject> listItems;
    protected UIWindowShop manager;

    protected abstract List<GameObject> InstantiateContentTap();
    public void SetInteractibleUI(bool active)
    {
        // Covers every Selectable anywhere under each item, not only top-level buttons.
        for (int i = 0; i < listItems.Count; i++)
        {
            Selectable [] selectablies= listItems[i].GetComponentsInChildren<Selectable>();
            for (int j = 0; j < selectablies.Length; j++)
            {
                selectablies[j].interactable = active;
            }
        }
    }

    public virtual void Init(UIWindowShop _manager)
    {
        listItems = new List<GameObject>();
        manager = _manager;
        // A tab that is already selected is built at once, since no value-change event will fire
        // for it.
        if (toggleTap.isOn)
        {
            OnEnable();
        }
        toggleTap.onValueChanged.AddListener(ChangeEnabledState);
    }

    void InstantiateItems()
    {
        listItems = InstantiateContentTap();
        // Content stays covered while the layout settles: after one frame the scroll is reset to
        // the top, and after two the subclass refreshes its UI and the mask is lifted.
        maskHideContent.SetActive(true);
        ExecuteAfterDeley(1, () => { MoveScrollToZeroPosition(); });
        ExecuteAfterDeley(2, () => { UpdateUI(); maskHideContent.SetActive(false); });
        ExecuteAfterDeley(3, () => { });
        SetActiveAdditionalWindows(true);
    }

    void SetActiveAllItems(bool isActive)
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            listItems[i].gameObject.SetActive(isActive);
        }
    }
    protected virtual void DestoyContentOfTab()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            // Skips entries that were already destroyed elsewhere.
            if (listItems[i] != null)
                GameObject.Destroy(listItems[i]);
        }
        listItems.Clear();
        SetActiveAdditionalWindows(false);
    }

    void ChangeEnabledState(bool isOn)
    {
        if (isOn)
        {
            OnEnable();
        }
        else
        {
            OnDisable();
        }
    }
    protected virtual void OnEnable()
    {
        InstantiateItems();
    }
    protected virtual void OnDisable()
    {
        DestoyContentOfTab();
    }
    void SetActiveAdditionalWindows(bool active)
    {
        for (int i = 0; i < additionalWindows.Length; i++)
        {
            additionalWindows[i].SetActive(active);
        }
    }
    void MoveScrollToZeroPosition()
    {
        var scroll = manager.gameObject.GetComponentInChildren<ScrollRect>();
        // Takes the first ScrollRect under the manager; a normalized vertical position of 1 is the
        // top.
        scroll.verticalNormalizedPosition = 1;
    }

    public virtual void UpdateUI()
    {
    }


    public void ExecuteAfterDeley(int countFrames, System.Action action)
    {
        manager.StartCoroutine(ProgrammExecuteAfterDeley(countFrames, action));
    }

    IEnumerator ProgrammExecuteAfterDeley(int countFrames, System.Action action)
    {
        // Waits countFrames end-of-frame points; with zero, the action runs straight away inside
        // the StartCoroutine call.
        for (int i = 0; i < countFrames; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        action();
    }
    protected Action actionSort;


    protected void SortContent()
    {
        // actionSort has to be assigned by the subclass before this is called.
        actionSort();
    }
}
