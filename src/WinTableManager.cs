using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinTableManager : MonoBehaviour
{
    public Text winTableText;
    public List<int> hitAmountList;
    public List<int> winAmountList;
    public static WinTableManager instance;

    /// <summary>
    /// Payouts by number of picks: pairs of hits and credits won.
    /// </summary>
    private int[][] winTable =
    {
        new int[] { },
        new int[] { },
        new int[] { 2, 10 },
        new int[] { 2, 2, 3, 25 },
        new int[] { 2, 1, 3, 4, 4, 80 },
        new int[] { 3, 2, 4, 15, 5, 300 },
        new int[] { 3, 1, 4, 5, 5, 60, 6, 1000 },
        new int[] { 4, 2, 5, 15, 6, 200, 7, 2000 },
        new int[] { 5, 8, 6, 50, 7, 500, 8, 5000 },
        new int[] { 5, 4, 6, 25, 7, 150, 8, 2000, 9, 10000 },
        new int[] { 5, 2, 6, 15, 7, 80, 8, 500, 9, 5000, 10, 20000 },
    };

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Shows the win table for this many picks and keeps its hits and wins for the draw.
    /// </summary>
    public void SetText(int picks)
    {
        hitAmountList = new List<int>();
        winAmountList = new List<int>();
        winTableText.text = "Hits : Win";
        for (int i = 0; i < winTable[picks].Length; i += 2)
        {
            hitAmountList.Add(winTable[picks][i]);
            winAmountList.Add(winTable[picks][i + 1]);
            winTableText.text += "\n" + winTable[picks][i] + " : " + winTable[picks][i + 1];
        }
    }
}
