using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The font-weight Dropdown of the text inspector: the weights a font has, as FontData counts them (option index = weight index).
public class TextFontWeightDropdown : MonoBehaviour
{
    // entry i of a font's weight table is weight i * 100
    private static readonly string[] weightNames = { "Hairline", "Thin", "Extra Light", "Light", "Regular", "Medium", "Semi Bold", "Bold", "Heavy", "Black" };

    public void RepopulateForFont(int fontIndex, bool useRegularDefault)
    {
        Dropdown dropdown = GetComponent<Dropdown>();
        TMP_FontAsset font = FontData.data.validFonts[fontIndex];

        dropdown.options.Clear();

        // the same test as FontData.GetWeightForIndex: Regular always, the others when the font has a typeface for them
        for (int i = 0; i < font.fontWeightTable.Length; i++)
        {
            if (i == 4 || font.fontWeightTable[i].regularTypeface != null)
            {
                dropdown.options.Add(new Dropdown.OptionData { text = i < weightNames.Length ? weightNames[i] : (i * 100).ToString() });
            }
        }

        if (useRegularDefault)
        {
            dropdown.value = FontData.GetIndexForWeight(FontWeight.Regular, font);
        }

        dropdown.RefreshShownValue();
    }
}
