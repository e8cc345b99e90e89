using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Keeps one instance for the whole app and maps font weights to list indexes and back.
/// </summary>
public class FontData : MonoBehaviour
{
    //Gloal font data instance
    public static FontData data;



    //Takes in a weight and font to reserve lists of indexes toward
    public static FontWeight GetWeightForIndex(int index, TMP_FontAsset font)
    {
        //Create temp list
        List<FontWeight> availableWeights = new List<FontWeight>();

        //Cycle through a font
        for (int i = 0; i < font.fontWeightTable.Length; i++)
        {

            //Check for null and space holder
            if (i == 4 || font.fontWeightTable[i].regularTypeface != null)
            {
                //Add possible weight
                availableWeights.Add((FontWeight)(i * 100));
            }
        }

        //Return the value at this index.
        if (availableWeights.Count > index)
        {
            // Only slot 4 and slots with a regular typeface are counted, so with typefaces in
            // slots 3 and 7 the list is 300, 400, 700 and index 2 gives 700.
            return availableWeights[index];
        }
        else
        {
            //Return default
            return FontWeight.Regular;
        }
    }

    /// <summary>
    /// This must use the same filter as GetWeightForIndex, or indexes will not round-trip.
    /// </summary>
    internal static int GetIndexForWeight(FontWeight weight, TMP_FontAsset font)
    {
        int index = 0;

        for (int i = 0; i < font.fontWeightTable.Length; i++)
        {

            //Check for null and space holder
            if (i == 4 || font.fontWeightTable[i].regularTypeface != null)
            {
                //Matching weight found
                if ( i * 100== (int)weight)
                {
                    return index;
                }

                index++;               
            }
        }

        // A weight with no counted slot gives 0, the same as the first entry.
        return 0;
    }

    public TMP_FontAsset[] validFonts;

    #region global instance

    private void Awake()
    {
        //Log to console;
        print("<color=lime>INIT:</color><color=white>AWAKE: FONT DATA</color>");

        if (data == null)
            data = this;
        else
        {
            //THERE CAN BE ONLY ONE!!! ~highlander
            DestroyImmediate(gameObject);
            // Return so a duplicate being destroyed is not marked to persist.
            return;
        }

        //Make app persist throughout scenes routing
        DontDestroyOnLoad(this);
    }

    #endregion
}
