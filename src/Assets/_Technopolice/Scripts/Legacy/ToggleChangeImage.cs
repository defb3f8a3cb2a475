/*
 * Shows one of two sprites on an image according to a Toggle's state and mirrors the state into an
 * optional animator's IsOn bool. Awake applies the initial state, and Start subscribes so that
 * later changes update it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleChangeImage : MonoBehaviour
{
    public Sprite spriteEnabledToggle;
    public Sprite spriteDisabledToggle;

    public Toggle m_Toggle;
    public Image m_Grapics;

    public Animator m_Animator;

    void Awake()
    {
        m_Toggle = GetComponent<Toggle>();
        UpdateSprite(m_Toggle.isOn);
    }

    void Start()
    {
        m_Toggle.onValueChanged.AddListener(UpdateSprite);
    }

    void UpdateSprite(bool newState)
    {
        m_Grapics.sprite = newState ? spriteEnabledToggle : spriteDisabledToggle;
        if (m_Animator!=null)
        {
            m_Animator.SetBool("IsOn", newState);
        }
    }
}
