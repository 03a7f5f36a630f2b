/*
 * Gathers the AudioSource of each child object into lists at Start and keeps a static reference to
 * the first instance. All playback depends on the stored "Sound" preference, where 0 means on.
 * Background music is unmuted and restarted when it is 0, and muted when it is 1 only if already
 * playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	public GameObject BGSoundManager;
	public static SoundManager instance;
	public List<GameObject> Obj_List;
	public List<AudioSource> Audio_List;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {

		// Children are read in sibling order, so the index PlaySound receives is the child's
		// position; Audio_List[i] reads Obj_List[i], which lines up only when Obj_List starts
		// empty.
		for(int i = 0; i < this.transform.childCount; i++)
		{
			Obj_List.Add(this.transform.GetChild(i).gameObject);
			Audio_List.Add(Obj_List[i].GetComponent<AudioSource>());
		}

		// GetInt returns 0 for a missing key, so sound is on until a 1 is stored.
		if(PlayerPrefs.GetInt("Sound") == 0){
			BGSoundManager.GetComponent<AudioSource>().mute = false;
			BGSoundManager.GetComponent<AudioSource>().Play();
		}else{
			if(PlayerPrefs.GetInt("Sound") == 1){
				if(BGSoundManager.GetComponent<AudioSource>().isPlaying){
					BGSoundManager.GetComponent<AudioSource>().mute = true;
				}
			}			
		}
	}

	public void PlaySound(int Index)
	{
		// Index must be below Audio_List's count.
		if(PlayerPrefs.GetInt("Sound") == 0){
			Audio_List[Index].Play();
		}
	}

	/// <summary>
	/// Only reads the preference, so the new value must be stored before this is called.
	/// </summary>
	public void SoundClick(){
		if(PlayerPrefs.GetInt("Sound") == 0){
			BGSoundManager.GetComponent<AudioSource>().mute = false;
			BGSoundManager.GetComponent<AudioSource>().Play();
		}else{
			if(PlayerPrefs.GetInt("Sound") == 1){
				if(BGSoundManager.GetComponent<AudioSource>().isPlaying){
					BGSoundManager.GetComponent<AudioSource>().mute = true;
				}
			}			
		}
	}
}
