/*
 * Runs an 80-number draw game on an 8-by-10 grid of cells. The player picks up to ten numbers, or
 * lets Random pick ten, and sets a bet from a fixed ladder; Go then deducts the bet, draws fifteen
 * numbers and reveals them one at a time. Each cell holds one instance of every look prefab, and
 * the Set* methods switch which of them is visible. The isSelected flag on a cell's
 * Button_Controller is the shared state that marks a pick. Public button methods only raise
 * EventManager events, and the handlers subscribed in OnEnable do the work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Picked numbers, 1-based, so number n lives in AllButtonList[n - 1]; AddToList keeps the
    /// count at Capacity or below.
    /// </summary>
    public List<int> selectedNumbersList = new List<int>();
    public List<GameObject> AllButtonList = new List<GameObject>();
    /// <summary>
    /// Numbers drawn by the last Go, also 1-based; CheckChoices reveals them in this order.
    /// </summary>
    public List<int> generatedRandomsList;
    /// <summary>
    /// Numbers given a face in the current idle pass; the next pass reverts them through
    /// lastDisplayedButtonList before showing new ones.
    /// </summary>
    public List<int> animationButtonList = new List<int>();
    public List<int> lastDisplayedButtonList;
    public GameObject _normalWithoutFaceButton;
    public GameObject _normalButton;
    public GameObject _selectButton;
    public GameObject _checkButton;
    public GameObject _randomButton;
    public GameObject _buttonText;
    private GameObject normalWithoutFaceButton;
    private GameObject normalButton;
    private GameObject selectButton;
    private GameObject checkButton;
    private GameObject randomButton;
    private GameObject buttonText;
    public GameObject buttonParent;
    public GameObject popUpPanel;
    public int selectedButton;
    /// <summary>
    /// Most numbers a player can pick, and how many Random picks.
    /// </summary>
    private int Capacity = 10;
    public int betAmount;
    public int balanceAmount;
    public float speed;
    private int correctChoice;
    /// <summary>
    /// Grid shape: InitializeGameUI reads row i, column j as child j of child i of buttonParent,
    /// giving 80 cells for numbers 1 to 80.
    /// </summary>
    private int totalRows = 8;
    private int totalColumns = 10;
    /// <summary>
    /// Position on the bet ladder, persisted as BetButtonClick; it holds the rung the next Bet
    /// press will use.
    /// </summary>
    private int betButtonClick;
    private int winAmount;
    public Text betAmountText;
    public Text creditText;
    public Text winText;
    public GameObject buyAlertBox;
    public GameObject simpleAlertBox;
    public GameObject storePanel;
    public GameObject settingPanel;
    /// <summary>
    /// Loaded from the Ads pref in Start; when true, no interstitials are loaded or shown.
    /// </summary>
    public static bool adsRemoved;
    private int value;
    public GameObject playButton;
    public static GameController instance;

    /// <summary>
    /// Hides every direct child of a cell, so the Set* method that follows decides which children
    /// are visible.
    /// </summary>
    public void InActiveAllButtons(Transform _transform)
    {
        foreach (Transform _button in _transform)
        {
            _button.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets a cell to the faceless look: clears isSelected and shows child 1 plus the number
    /// label at child 5. The label is the part of the object name after the first underscore, so a
    /// cell named Cell_24 shows 24; a name with no underscore or a non-numeric part throws.
    /// </summary>
    public void SetNormalWithoutFaceButton(Transform _transform, bool stopIdle = true)
    {
        _transform.GetComponent<Button_Controller>().isSelected = false;
        InActiveAllButtons(_transform);
        _transform.GetChild(1).gameObject.SetActive(true);
        _transform.GetChild(5).gameObject.SetActive(true);
        string[] names = _transform.name.Split('_');
        _transform.GetChild(5).GetComponent<Text>().text = names[1];
        value = int.Parse(names[1]);
        
		Debug.Log ("Normal Without Face");
		// Stops the idle animation by name, which only works because InitializeGameUI started it
		// with the string overload; the animation's own reverts pass false so it keeps running.
		if (stopIdle)
		{
			StopCoroutine ("DisplayNormalButton");
		}
    }

	/// <summary>
	/// Idle attract loop started by InitializeGameUI. Every five seconds it picks ten numbers,
	/// turns the previous pass's faced cells back to faceless and gives the new ones a face,
	/// skipping picked cells. A default SetNormalWithoutFaceButton call from Go, Random or Erase
	/// All ends it.
	/// </summary>
	IEnumerator DisplayNormalButton()
	{
		yield return new WaitForEndOfFrame();
        while (true)
        {
            animationButtonList = RandomNumberGenerator.instance.GenerateRandomList(1, 80, 10);
            for (int i = 0; i < AllButtonList.Count; i++)
            {
                // The list holds 1-based numbers, so cell i shows number i + 1.
                if (lastDisplayedButtonList.Contains(i + 1) &&
                    !AllButtonList[i].GetComponent<Button_Controller>().isSelected)
                {
                    SetNormalWithoutFaceButton(AllButtonList[i].transform, false);
                    

                }

                // A number in both lists ends with a face, because this check runs after the
                // revert.
                if (animationButtonList.Contains(i + 1) && !AllButtonList[i].GetComponent<Button_Controller>().isSelected)
                {
                    SetNormalButton(AllButtonList[i].transform);
                    
                }
            }
            // Remembered so the next pass reverts exactly these cells.
            lastDisplayedButtonList = animationButtonList;

            yield return new WaitForSeconds( 5f);
        }	
	}

    /// <summary>
    /// Look for a drawn number the player picked: plays the cell animation and shows child 2.
    /// </summary>
    public void SetCheckButton(Transform _transform)
    {
        InActiveAllButtons(_transform);
        _transform.GetComponent<Button_Controller>().AnimateButton();
        _transform.GetChild(2).gameObject.SetActive(true);

    }

    /// <summary>
    /// Look for a drawn number the player did not pick: shows child 3.
    /// </summary>
    public void SetRandomButton(Transform _transform)
    {
        InActiveAllButtons(_transform);
        _transform.GetComponent<Button_Controller>().AnimateButton();
        _transform.GetChild(3).gameObject.SetActive(true);

    }

    /// <summary>
    /// Marks the cell as picked; CheckChoices and the idle loop read isSelected to tell picks
    /// apart.
    /// </summary>
    public void SetSelectButton(Transform _transform)
    {
        _transform.GetComponent<Button_Controller>().isSelected = true;
        InActiveAllButtons(_transform);
        _transform.GetChild(4).gameObject.SetActive(true);

    }

    /// <summary>
    /// Face look used by the idle loop (child 0); it leaves isSelected unchanged.
    /// </summary>
    public void SetNormalButton(Transform _transform)
    {
        InActiveAllButtons(_transform);
        _transform.GetChild(0).gameObject.SetActive(true);

    }

    /// <summary>
    /// Adds a pick only while fewer than ten are held; an eleventh is dropped without notice, and
    /// duplicates are not checked.
    /// </summary>
    public void AddToList(int number)
    {
        if (selectedNumbersList.Count == 0)
        {
            selectedNumbersList = new List<int>();
        }

        if (selectedNumbersList.Count < Capacity)
        {
            selectedNumbersList.Add(number);

        }
    }

    /// <summary>
    /// Removes one occurrence; a number not in the list is ignored.
    /// </summary>
    public void RemoveFromList(int number)
    {
        if (selectedNumbersList.Contains(number))
        {
            selectedNumbersList.Remove(number);
        }
    }

    /// <summary>
    /// Punches the play button's scale, then runs StartGamePlay after 1.5 seconds so the tween
    /// plays first; Invoke finds the method by name.
    /// </summary>
    public void PlayClicked()
    {
        playButton.transform.DOPunchScale(transform.localScale * 0.3f, 1, 3,0.5f);
        Invoke("StartGamePlay", 1.5f);
    }
    /// <summary>
    /// Switches to panel 1 and, unless ads were removed, loads and then shows interstitials from
    /// each ad service.
    /// </summary>
    void StartGamePlay()
    {
        PanelManager.instance.BtnClick(1);
        if (!adsRemoved)
        {
            ChartboostManager.instance.CacheChartboostInterstitialAds();
            AdmobAdsManager.instance.LoadInterstitialAds();

        }
        if (!adsRemoved)
        {
            UnityAdsManager.instance.DisplayUnityAd();
            ChartboostManager.instance.ShowChartboostInterstitialAds();
            AdmobAdsManager.instance.ShowInterstitialAds();
        }
    }
    /// <summary>
    /// Restores saved state after Awake has built the grid. It keeps the screen awake, reads the ad
    /// flag and the credits (1000 when none are stored), and may open the spin screen.
    /// </summary>
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        adsRemoved = PlayerPrefs.GetInt("Ads") == 1;
        balanceAmount = PlayerPrefs.GetInt("CreditAmount",1000);
        
        SetBalanceAmount(balanceAmount);
        Debug.Log ("Credit :" + balanceAmount);

        // The first-run branch must come before the LastLogin parse below, because
        // OnSpinButtonClicked stores LastLogin when it is missing.
        int firstTime = PlayerPrefs.GetInt("isFirstTime", 1);
        if (firstTime ==1)
        {
            SettingManager.instance.OnSpinButtonClicked();
            PlayerPrefs.SetInt("isFirstTime",0);
        }
        // After an hour or more away, the spin screen opens again; SettingManager repeats the same
        // one-hour test, so this path takes its free branch.
        if ((System.DateTime.UtcNow - System.DateTime.Parse(PlayerPrefs.GetString("LastLogin"))).TotalHours >= 1)
        {

            SettingManager.instance.OnSpinButtonClicked();
            PlayerPrefs.SetString("LastLogin",System.DateTime.UtcNow.ToString());
        }
    }

    /// <summary>
    /// Stores credits under CreditAmount and updates the label, so every balance change goes
    /// through here to stay saved and shown.
    /// </summary>
    public void SetBalanceAmount(int newBalanceAmount)
    {
        balanceAmount = newBalanceAmount;
        PlayerPrefs.SetInt("CreditAmount", balanceAmount);
        Debug.Log("Balance in setbalance method ;" +balanceAmount);
        creditText.text = string.Empty+ balanceAmount;
    }

    /// <summary>
    /// Called from Awake. Hides the panels, builds the 80-cell list row by row, adds every look
    /// prefab to each cell, shows all cells faceless, loads the stored bet and starts the idle
    /// loop.
    /// </summary>
    private void InitializeGameUI()
    {
        buyAlertBox.SetActive(false);
        simpleAlertBox.SetActive(false);
        storePanel.SetActive(false);
        settingPanel.SetActive(false);

        // Row-major order: cell index is row * 10 + column and holds number index + 1, so row 2,
        // column 3 is index 23 and number 24.
        for (int i = 0; i < totalRows; i++)
        {
            for (int j = 0; j < totalColumns; j++)
            {
                AllButtonList.Add(buttonParent.transform.GetChild(i).transform.GetChild(j).gameObject);
            }

        }
        // Each call parents one prefab instance to every cell, in this order; the child indices 0
        // to 5 used by the Set* methods follow it when a cell starts with no children.
        SetButtons(normalButton,_normalButton);
        SetButtons(normalWithoutFaceButton,_normalWithoutFaceButton);
        SetButtons(checkButton, _checkButton);
        SetButtons(randomButton, _randomButton);
        SetButtons(selectButton,_selectButton);
        SetButtons(buttonText,_buttonText);
        for (int i = 0; i < AllButtonList.Count; i++)
        {
            // StopCoroutine inside this call has nothing to stop yet, since the idle loop starts
            // at the end of this method.
            SetNormalWithoutFaceButton(AllButtonList[i].transform);
        }

        // A missing or zero BetAmount becomes 1, the lowest rung of the bet ladder.
        if (PlayerPrefs.GetInt("BetAmount") == 0)
        {
            PlayerPrefs.SetInt("BetAmount", 1);
        }
        betAmount = PlayerPrefs.GetInt("BetAmount");
        betAmountText.text = betAmount.ToString();
        StartCoroutine("DisplayNormalButton");

    }

    /// <summary>
    /// Instantiates the prefab once per cell; a zero sizeDelta makes its size follow the cell's
    /// RectTransform anchors.
    /// </summary>
    void SetButtons(GameObject original, GameObject prefab)
    {
        for (int i = 0; i < AllButtonList.Count; i++)
        {

            original = Instantiate(prefab);
            original.GetComponent<RectTransform>().SetParent(AllButtonList[i].transform);
            original.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            original.GetComponent<RectTransform>().localScale = Vector2.one;

        }
    }

    /// <summary>
    /// Sets the singleton only if none exists yet, then builds the grid; Unity runs Awake before
    /// Start, so Start can rely on instance and AllButtonList.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        InitializeGameUI();
    }

    /// <summary>
    /// Handler for the Go event, which OnGoButtonClick raises only when the balance is at least the
    /// bet. It charges the bet, draws fifteen numbers, repaints the board with only the picks
    /// marked, then hands off to CheckChoices.
    /// </summary>
    void onGoButtonClicked()
    {
        correctChoice = 0;
        Debug.Log("BET :" + betAmount + " SELECTED :" + selectedButton);
        balanceAmount -= betAmount;
        SetBalanceAmount(balanceAmount);


        generatedRandomsList = RandomNumberGenerator.instance.GenerateRandomList(1, 80, 15);


        // The default stopIdle ends the idle loop, and these calls clear every isSelected, so the
        // picks are marked again below from selectedNumbersList.
        for (int i = 0; i < AllButtonList.Count; i++)
        {
            SetNormalWithoutFaceButton(AllButtonList[i].transform);
        }
        for (int i = 0; i < selectedNumbersList.Count; i++)
        {
            SetSelectButton(AllButtonList[selectedNumbersList[i] - 1].transform);
        }

        StartCoroutine(CheckChoices());

    }

    private void DisplayBuyAlert()
    {
        buyAlertBox.SetActive(true);
    }

    public void CancelClicked()
    {
        buyAlertBox.SetActive(false);
    }

    public void BuyClicked()
    {
        buyAlertBox.SetActive(false);
        storePanel.SetActive(true);
        Debug.Log("Store Panel Active");
    }

    public void DisplaySimpleAlert()
    {
        instance.simpleAlertBox.SetActive(true);
    }

    public void OKClicked()
    {
        instance.simpleAlertBox.SetActive(false);
    }

    public void OnSettingButtonClicked()
    {
        settingPanel.SetActive(true);
        SettingManager.instance.StartTime();

    }

    /// <summary>
    /// Reveals the draw one number per delay step, with Random, Erase All and Bet disabled
    /// meanwhile. A drawn number on a picked cell gets the check look and counts as a hit; any
    /// other plays the bad beep and gets the random look.
    /// </summary>
    IEnumerator CheckChoices()
    {

        UIManager.instance.doRandomNonInteractable();
        UIManager.instance.doEraseAllNonInteractable();
        UIManager.instance.doBetNonInteractable();
        // Delay between reveals comes from the speed pref; an unset pref reads as 0, so each step
        // waits one frame.
        speed = PlayerPrefs.GetFloat("speed");
        for (int i = 0; i < generatedRandomsList.Count; i++)
        {

            if (AllButtonList[generatedRandomsList[i] - 1].GetComponent<Button_Controller>().isSelected)
            {
                SetCheckButton(AllButtonList[generatedRandomsList[i] - 1].transform);
                correctChoice++;
            }

            else
            {
                SoundManager.instance.PlaySound(ClipList.Bad_Beep);
                SetRandomButton(AllButtonList[generatedRandomsList[i] - 1].transform);
            }
            yield return new WaitForSeconds(speed);
        }
        
         Debug.Log("Correct Choice :" + correctChoice);
        // The first entry of hitAmountList equal to the hit count gives the payout at the same
        // index in winAmountList, and no match leaves 0. For example, 4 hits with hitAmountList
        // [3, 4, 5] pays winAmountList[1]. An empty table keeps the previous winAmount.
        for (int i = 0; i < WinTableManager.instance.hitAmountList.Count; i++)
        {
            if (correctChoice == WinTableManager.instance.hitAmountList[i])
            {
                winAmount = WinTableManager.instance.winAmountList[i];
                break;
            }
            winAmount = 0;
        }
        winText.text = "Win Amount : $ " + winAmount;

        yield return new WaitForSeconds(.5f);
        Debug.Log("WIN Amt:" + winAmount);
        // The bet was already charged in onGoButtonClicked, so only the win is added here.
        balanceAmount += winAmount;
        SetBalanceAmount(balanceAmount);


        // Re-enables the controls disabled above, and Go as well.
        UIManager.instance.doRandomInteractable();
        UIManager.instance.doEraseAllInteractable();
        UIManager.instance.doBetInteractable();
        UIManager.instance.doGoInteractable();

        if (!adsRemoved)
        {
            UnityAdsManager.instance.DisplayUnityAd();
            ChartboostManager.instance.ShowChartboostInterstitialAds();
            AdmobAdsManager.instance.ShowInterstitialAds();
        }
    }

    /// <summary>
    /// Moves the bet one rung up a 16-rung ladder: 1 to 10 in steps of one, then 25, 50, 100, 250,
    /// 500 and 1000. The stored count is the rung used now; afterwards it is incremented and saved.
    /// </summary>
    void onBetButtonClicked()
    {
        betButtonClick = PlayerPrefs.GetInt("BetButtonClick");
        Debug.Log("Bet Click : "+betButtonClick);
        // After 1000 the stored count is 16, which wraps to 0, so the bet returns to 1. For
        // example, a stored 10 gives a bet of 25 and stores 11.
        if (betButtonClick > 15)
        {
            betButtonClick = 0;
        }
        switch (betButtonClick)
        {
            case 0:
                betAmount = 1;
                break;
            case 1:
                betAmount = 2;
                break;
            case 2:
                betAmount = 3;
                break;
            case 3:
                betAmount = 4;
                break;
            case 4:
                betAmount = 5;
                break;
            case 5:
                betAmount = 6;
                break;
            case 6:
                betAmount = 7;
                break;
            case 7:
                betAmount = 8;
                break;
            case 8:
                betAmount = 9;
                break;
            case 9:
                betAmount = 10;
                break;
            case 10:
                betAmount = 25;
                break;
            case 11:
                betAmount = 50;
                break;
            case 12:
                betAmount = 100;
                break;
            case 13:
                betAmount = 250;
                break;
            case 14:
                betAmount = 500;
                break;
            case 15:
                betAmount = 1000;
                break;

        }
        betButtonClick++;
        PlayerPrefs.SetInt("BetButtonClick",betButtonClick);
        // Saved so InitializeGameUI restores this bet on the next launch.
        PlayerPrefs.SetInt("BetAmount",betAmount);

        betAmountText.text = betAmount.ToString();

    }

    /// <summary>
    /// Clears the board, then picks ten numbers at random and marks each as a pick with its
    /// animation; the win table is told that ten numbers are picked.
    /// </summary>
    void onRandomButtonClicked()
    {
        selectedNumbersList = new List<int>();
        for (int i = 0; i < AllButtonList.Count; i++)
        {
            SetNormalWithoutFaceButton(AllButtonList[i].transform);
        }
        Debug.Log("Random CLicked");
        selectedNumbersList = RandomNumberGenerator.instance.GenerateRandomList(1, 80, Capacity);
        selectedButton = Capacity;
        WinTableManager.instance.SetText(selectedButton);
        for (int i = 0; i < selectedNumbersList.Count; i++)
        {
            AllButtonList[selectedNumbersList[i] - 1].GetComponent<Button_Controller>().AnimateButton();
            SetSelectButton(AllButtonList[selectedNumbersList[i] - 1].transform);
        }

    }

    /// <summary>
    /// Returns the board and round state to empty: all cells faceless and unpicked, and the picks,
    /// draw and win cleared.
    /// </summary>
    void onEraseAllButtonClicked()
    {
        for (int i = 0; i < AllButtonList.Count; i++)
        {
            SetNormalWithoutFaceButton(AllButtonList[i].transform);
            selectedButton = 0;
        }
        correctChoice = 0;
        generatedRandomsList.Clear();
        winAmount = 0;
        winText.text = "Win Amount : $ "+ winAmount;
        selectedNumbersList.Clear();

    }

    /// <summary>
    /// These public UI hooks only raise EventManager events; the handlers subscribed in OnEnable do
    /// the work.
    /// </summary>
    public void OnRandomButtonClick()
    {
        EventManager.RandomButtonClickEvent();
    }

    public void OnEraseAllButtonClick()
    {
        EventManager.EraseAllButtonClickEvent();
    }

    public void OnBetButtonClick()
    {
        EventManager.BetButtonClickEvent();
    }

    /// <summary>
    /// Shows the buy alert instead of playing when credits are below the bet; a balance equal to
    /// the bet may still play.
    /// </summary>
    public void OnGoButtonClick()
    {
        if (balanceAmount < betAmount)
        {
            DisplayBuyAlert();
            return;
        }
        EventManager.GoButtonClickEvent();
    }

    /// <summary>
    /// Subscribes while enabled and unsubscribes in OnDisable, so a disabled controller ignores
    /// these events.
    /// </summary>
    void OnEnable()
    {
        EventManager.RandomButtonClickEvent += onRandomButtonClicked;
        EventManager.EraseAllButtonClickEvent += onEraseAllButtonClicked;
        EventManager.BetButtonClickEvent += onBetButtonClicked;
        EventManager.GoButtonClickEvent += onGoButtonClicked;
    }

    void OnDisable()
    {
        EventManager.RandomButtonClickEvent -= onRandomButtonClicked;
        EventManager.EraseAllButtonClickEvent -= onEraseAllButtonClicked;
        EventManager.BetButtonClickEvent -= onBetButtonClicked;
        EventManager.GoButtonClickEvent -= onGoButtonClicked;


    }

    // Update is called once per frame
    void Update()
    {

    }
    
}
