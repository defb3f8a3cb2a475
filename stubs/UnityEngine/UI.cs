// Stand-in for UnityEngine.UI: graphics, texts, buttons, toggles, slider, scroll view, input field and grid layout (nothing drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        // Как в Unity: клик доходит, только если объект активен, включён, интерактивен и его графика ловит луч
        public bool CanBeClicked()
        {
            return enabled && gameObject.activeInHierarchy && interactable && (targetGraphic == null || targetGraphic.enabled);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// eventData is ignored, so any mouse button fires onClick here, unlike Unity, which acts
        /// only on the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeClicked())
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (group != null && group.enabled && group.gameObject.activeInHierarchy && enabled && gameObject.activeInHierarchy)
                {
                    // Works as if allowSwitchOff were always false: switching off the last toggle
                    // that is on turns it back on. Unity does this only when the group's
                    // allowSwitchOff is false.
                    if (m_IsOn || !group.AnyTogglesOn())
                    {
                        m_IsOn = true;
                        group.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeClicked())
            {
                isOn = !isOn;
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool AnyTogglesOn()
        {
            foreach (Toggle toggle in FindObjectsOfType<Toggle>())
            {
                if (toggle.group == this && toggle.isOn)
                {
                    return true;
                }
            }
            return false;
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other != toggle && other.group == this)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field: setting it neither clamps it to a range nor raises an event, unlike
        /// Unity's Slider.value.
        /// </summary>
        public float value;
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool vertical = true;
        public float verticalNormalizedPosition;
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                onValueChanged.Invoke(m_Text);
            }
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public int constraintCount = 2;
    }
}
