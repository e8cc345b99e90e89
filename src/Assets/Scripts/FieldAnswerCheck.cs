using System;
using UnityEngine;

public class FieldAnswerCheck : MonoBehaviour
{
    public static bool ExtractAndCheck(GameObject gameObject1, GameObject gameObject2)
    {

        return(false);
    }

    //function to find string distance
    public static int FindDistance(String a, String b)
    {
        // The edit distance is only computed when both strings are non-empty and share their first
        // character. Otherwise the result is the sum of the lengths. Example: "cat","cut" gives 1,
        // while "cat","bat" gives 6.
        if (a.Length > 0 && b.Length > 0 && a[0] == b[0])
        {
            //get length of s1 and s2
            int s1 = a.Length;
            int s2 = b.Length;
            int[,] distance = new int[s1 + 1, s2 + 1];

            //distance is length of string a
            for (int i = 0; i <= s1; i++)
            {
                distance[i, 0] = i;
            }

            //distance is the length of string b
            for (int i = 0; i <= s2; i++)
            {
                distance[0, i] = i;
            }

            //start at index 1 for both strings
            int m1;
            int n1;
            int z1;
            for (int i = 1; i <= s1; i++)
            {
                for (int j = 1; j <= s2; j++)
                {
                    //if both chars match, distance is the same
                    if (a[i - 1] == b[j - 1])
                    {
                        distance[i, j] = distance[i - 1, j - 1];
                    }
                    //else, use the minimum matrix of the possibe operation
                    else
                    {
                        m1 = distance[i, j - 1];
                        n1 = distance[i - 1, j];
                        z1 = distance[i - 1, j - 1];
                        // Each insertion, deletion or substitution costs 1.
                        distance[i, j] = 1 + FindMin(m1, n1, z1);
                    }
                }
            }

            return distance[s1, s2];
        }
        return (a.Length + b.Length);
    }

    //function to find minimum
    public static int FindMin(int x, int y, int z)
    {
        if (x <= y && x <= z)
        {
            return x;
        }
        else if (y <= x && y <= z)
        {
            return y;
        }
        else
        {
            return z;
        }
    }

    /// <summary>
    /// True when at least 75% of abslength survives the distance. Example: abslength 8 with result
    /// 2 gives 0.75, true; result 3 gives 0.625, false. abslength 0 gives NaN or negative infinity,
    /// so false.
    /// </summary>
    public static bool RatioCheck(int result, int abslength)
    {
        if ((abslength - (float)result) / abslength >= .75)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
