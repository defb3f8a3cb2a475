/*
 * Keeps a behaviour's enabled flag equal to a toggle's state, or to its inverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleChangeEnabled : MonoBehaviour
{
    public Toggle m_Toggle;
    public Behaviour m_Behaviour;

    public bool inverseEnabled;

    void Start()
    {
        m_Toggle.onValueChanged.AddListener(UpdateEnabled);
        // Syncs the initial state, since the listener fires only on changes.
        UpdateEnabled(m_Toggle.isOn);
    }

    void UpdateEnabled(bool newState)
    {
        m_Behaviour.enabled = inverseEnabled ? !newState : newState;
    }
}
