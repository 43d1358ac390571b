/*
 * Keeps state shared across scenes in static fields: gold, the top five survival times, the active
 * skin and owned skins. sort inserts a score into the descending ranking and drops the fifth
 * entry.
 */
using UnityEngine;

public class playergold
{
    public static int gold = 0;
    public static float[] rank = {Mathf.Epsilon, Mathf.Epsilon, Mathf.Epsilon, Mathf.Epsilon, Mathf.Epsilon };
    public static int skin = 0;
    public static bool[] SkinAvailable = { true, false, false, false };
    
    public static void sort(float newscore)
    {
        for (int i= 0;i<5; i++)
        {
            if (newscore > rank[i])
            {
                // Example: 9, 5, 3, ε, ε with 6 becomes 9, 6, 5, 3, ε. A score equal to an entry
                // goes below it.
                for(int j =4;j>i;j--)
                {
                    rank[j] = rank[j-1];
                }
                rank[i] = newscore;
                return;
            }
        }
    }
}
