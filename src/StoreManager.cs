using System.Collections.Generic;
using UnityEngine;

public class StoreManager : MonoBehaviour
{
    public List<GameObject> itemList;
    /// <summary>
    /// [0] removes ads; [1] to [5] are the 5000, 11000, 50000, 160000 and 400000 credit packs.
    /// </summary>
    public string[] product_IDs;
    public static StoreManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
