using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour {

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(.5f);
        Application.LoadLevelAsync(1);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
