/*
 * Blocks the file manager's copy, paste and duplicate while any listed input field has keyboard
 * focus, and allows them otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldController : MonoBehaviour
{
    [SerializeField]
    private InputField[] fields;

    void FieldCheck()
    {
        foreach (InputField f in fields)
        {
            if (f.isFocused)
            {
                FileManager.fm.canCopyPasteDup = false;
                return;
            }
        }

        // Reached only when no field is focused, including when the array is empty.
        FileManager.fm.canCopyPasteDup = true;
    }
    
    private void Update()
    {
    }
}
