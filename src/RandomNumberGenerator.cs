using System.Collections.Generic;
using UnityEngine;

public class RandomNumberGenerator : MonoBehaviour
{
    public static RandomNumberGenerator instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Count distinct numbers from min to max, both included; Random.Range leaves its max out.
    /// </summary>
    public List<int> GenerateRandomList(int min, int max, int count)
    {
        List<int> randomList = new List<int>();
        while (randomList.Count < count)
        {
            int number = Random.Range(min, max + 1);
            if (!randomList.Contains(number))
            {
                randomList.Add(number);
            }
        }
        return randomList;
    }
}
