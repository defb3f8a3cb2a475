/*
 * Fills a UI Text from LocalizationFacade using the id field. The text changes only when
 * OnLanguageChanged fires while the component is enabled, or when ApplyTextToUI is run from the
 * context menu or by other code.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TranslatableUIText : MonoBehaviour
{
    private Text m_Text;
    public string id = string.Empty;

    public Text text
    {
        get
        {
            if (m_Text == null)
                m_Text = GetComponent<Text>();
            return m_Text;
        }
    }

    private void OnEnable()
    {
        LocalizationFacade.OnLanguageChanged += ApplyTextToUI;
    }

    private void OnDisable()
    {
        LocalizationFacade.OnLanguageChanged -= ApplyTextToUI;
    }

    [ContextMenu("ApplyTextToUI")]
    public void ApplyTextToUI()
    {
        text.text = LocalizationFacade.GetTextById(id);
    }
}
