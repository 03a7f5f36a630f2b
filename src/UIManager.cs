/*
 * Sets which buttons can be pressed in response to static EventManager events, and cycles a
 * five-step playback speed. OnEnable subscribes handlers that set the bet, Go, erase-all and
 * random buttons for each event, and OnDisable removes the same handlers. The public do methods
 * expose the same toggles for direct calls. Speed steps are stored in PlayerPrefs; each step shows
 * one speed-button object and pushes its value to GameController.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIManager : MonoBehaviour {

	public Text betAmountText;
	public Text winText;
	public Button betSettingButton;
	public Button goButton;
	public Button eraseAllButton;
	public Button randomButton;
	public GameObject speedButton1;
	public GameObject speedButton2;
	public GameObject speedButton3;
	public GameObject speedButton4;
	public GameObject speedButton5;


	public static UIManager instance ;
	int speedButtonClick;
	float speed;


	/// <summary>
	/// Each public do method forwards to the matching private toggle, so other scripts and UI
	/// events can set one button without going through EventManager.
	/// </summary>
	public void doEraseAllInteractable(){
		makeEraseAllButtonInteractable ();
	}
	public void doGoInteractable(){
		makeGoButtonInteractable ();
	}
	public void doBetInteractable(){
		makeBetButtonInteractable ();
	}
	public void doRandomInteractable(){
		makeRandomButtonInteractable ();
	}
	public void doRandomNonInteractable(){
		makeRandomButtonNonInteractable ();
	}
	public void doBetNonInteractable(){
		makeBetButtonNonInteractable ();
	}
	public void doEraseAllNonInteractable(){
		makeEraseAllButtonNonInteractable ();
	}

	void allSpeedButtonDeActivate(){
		speedButton1.SetActive (false);
		speedButton2.SetActive (false);
		speedButton3.SetActive (false);
		speedButton4.SetActive (false);
		speedButton5.SetActive (false);  
	}

	/// <summary>
	/// Reads the stored step, shows its button, and stores the step already advanced for the next
	/// press; stored 2 shows button three at 0.5 and stores 3, while stored 4 gives speed 0 and
	/// stores 5, which wraps to 0 next time.
	/// </summary>
	void SetSpeed(){
		if (PlayerPrefs.HasKey ("SpeedButtonClick")) {
			speedButtonClick = PlayerPrefs.GetInt ("SpeedButtonClick");
		}

		// Only the upper bound wraps; a negative value matches no case, leaving all buttons hidden
		// and speed unchanged.
		if (speedButtonClick > 4) {
			speedButtonClick = 0;
		}
		allSpeedButtonDeActivate ();
		switch (speedButtonClick) {
		case 0:
			speedButton1.SetActive (true);
			speed = 1.0f;
			break;
		case 1:
			speedButton2.SetActive (true);
			speed = 0.75f;
			break;
		case 2:
			speedButton3.SetActive (true);
			speed = 0.5f;
			break;
		case 3:
			speedButton4.SetActive (true);
			speed = 0.25f;
			break;
		case 4:
			speedButton5.SetActive (true);
			speed = 0;
			break;
		}
		speedButtonClick ++;
		PlayerPrefs.SetInt ("SpeedButtonClick", speedButtonClick);
		PlayerPrefs.SetFloat ("speed", speed);
		Debug.Log ("Speed :" + speed);
		// GameController.instance must exist by the time this runs, including the call from Start.
		GameController.instance.speed = speed;
	}

	void SetwinAmount(){
		// Go resets the shown win amount to zero.
		winText.text = "Win Amount : $ " + 0;
	}

	public void speedButtonClicked(){
		// SetSpeed runs through the subscription made in OnEnable rather than being called
		// directly.
		EventManager.SpeedButtonClickEvent ();
	}

	void makeRandomButtonInteractable(){
		randomButton.interactable = true;
	}
	void makeRandomButtonNonInteractable(){
		randomButton.interactable = false;
	}

	void makeEraseAllButtonInteractable(){
		eraseAllButton.interactable = true;
	}
	void makeEraseAllButtonNonInteractable(){
		eraseAllButton.interactable = false;
	}

	void makeBetButtonInteractable(){
		betSettingButton.interactable = true;
	}
	void makeBetButtonNonInteractable(){
		betSettingButton.interactable = false;
	}

	void makeGoButtonInteractable(){
		goButton.interactable = true;
	}
	void makeGoButtonNonInteractable(){
		goButton.interactable = false;
	}

	void makeSpeedButtonInteractable(){
		goButton.interactable = true;
	}
	void makeSpeedButtonNonInteractable(){
		goButton.interactable = false;
	}

	/// <summary>
	/// Starting state: bet and random are usable, while Go and erase-all wait until a random pick
	/// enables them.
	/// </summary>
	void Awake(){
		if (instance == null) {
			instance = this;
		}	

		makeBetButtonInteractable ();
		makeGoButtonNonInteractable ();
		makeEraseAllButtonNonInteractable ();
		makeRandomButtonInteractable ();
	}

	/// <summary>
	/// Erase-all restores the Awake state, random enables Go and erase-all while locking random,
	/// and Go locks itself while enabling erase-all.
	/// </summary>
	void OnEnable(){
		//Button States
		EventManager.EraseAllButtonClickEvent += makeBetButtonInteractable;
		EventManager.EraseAllButtonClickEvent += makeGoButtonNonInteractable;
		EventManager.EraseAllButtonClickEvent += makeEraseAllButtonNonInteractable;
		EventManager.EraseAllButtonClickEvent += makeRandomButtonInteractable;

		EventManager.GoButtonClickEvent += makeEraseAllButtonInteractable;
		EventManager.GoButtonClickEvent += makeGoButtonNonInteractable;
		EventManager.GoButtonClickEvent += SetwinAmount;

		EventManager.RandomButtonClickEvent += makeRandomButtonNonInteractable;
		EventManager.RandomButtonClickEvent += makeGoButtonInteractable;
		EventManager.RandomButtonClickEvent += makeEraseAllButtonInteractable;

		EventManager.SpeedButtonClickEvent += SetSpeed;
	}

	/// <summary>
	/// Must remove exactly the handlers OnEnable adds, since the events are static and outlive this
	/// object.
	/// </summary>
	void OnDisable(){
		//Button States
		EventManager.EraseAllButtonClickEvent -= makeBetButtonInteractable;
		EventManager.EraseAllButtonClickEvent -= makeGoButtonNonInteractable;
		EventManager.EraseAllButtonClickEvent -= makeEraseAllButtonNonInteractable;
		EventManager.EraseAllButtonClickEvent -= makeRandomButtonInteractable;

		EventManager.GoButtonClickEvent -= makeEraseAllButtonInteractable;
		EventManager.GoButtonClickEvent -= makeGoButtonNonInteractable;
		EventManager.GoButtonClickEvent -= SetwinAmount;

		EventManager.RandomButtonClickEvent -= makeRandomButtonNonInteractable;
		EventManager.RandomButtonClickEvent -= makeGoButtonInteractable;
		EventManager.RandomButtonClickEvent -= makeEraseAllButtonInteractable;

		EventManager.SpeedButtonClickEvent -= SetSpeed;
	}

	void Start(){
		// SetSpeed advances the counter, so stepping it back first re-applies last session's step:
		// stored 3 becomes 2, shows button three at 0.5, and stores 3 again.
		if (!PlayerPrefs.HasKey ("SpeedButtonClick")) {
			PlayerPrefs.SetInt ("SpeedButtonClick",0);
		} else {
			PlayerPrefs.SetInt ("SpeedButtonClick",PlayerPrefs.GetInt ("SpeedButtonClick") - 1);
		}
		SetSpeed ();
	}
		
	void Update(){
		
	}


}
