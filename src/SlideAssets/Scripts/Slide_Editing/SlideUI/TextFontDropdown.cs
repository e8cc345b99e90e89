using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The font-family Dropdown of the text inspector: one option per font of FontData, in FontData's order (the element's fontIndex).
public class TextFontDropdown : MonoBehaviour
{
    [SerializeField]
    private TextFontWeightDropdown fontWeightDropdown;

    void Start()
    {
        // each font has its own weights
        GetComponent<Dropdown>().onValueChanged.AddListener(fontIndex =>
        {
            if (fontWeightDropdown != null)
            {
                fontWeightDropdown.RepopulateForFont(fontIndex, true);
            }
        });
    }

    public void Setup()
    {
        Dropdown dropdown = GetComponent<Dropdown>();
        dropdown.options.Clear();

        foreach (TMP_FontAsset font in FontData.data.validFonts)
        {
            dropdown.options.Add(new Dropdown.OptionData { text = font.name });
        }

        dropdown.RefreshShownValue();
    }
}
