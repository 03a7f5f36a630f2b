/*
 * Drives the settings screen: a sound toggle saved in the Sound pref, a share button that closes
 * the screen half a second later, and a spin screen timed by the LastLogin pref. Spinning again
 * within an hour costs 5 credits through GameController. StartTime refreshes a countdown label
 * every minute until OnCloseButtonClicked cancels it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class SettingManager : MonoBehaviour
{
    public GameObject settingScreen;
    public GameObject soundOnButton;
    public GameObject soundOffButton;
    public GameObject spinScreen;
    public Button spinButton;
    public Text timeText;
    public static SettingManager instance;


    public void OnShareButtonClicked()
    {
        Debug.Log("Share On FB");
        SocialSharing.instance.ShareOnFacebook();
        Invoke("OnCloseButtonClicked", .5f);
    }

    public void OnCloseButtonClicked()
    {
        CancelInvoke("DisplayTimeRemaining");
        settingScreen.SetActive(false);
    }

    /// <summary>
    /// Stores Sound = 1, the value Start treats as on, and swaps the visible button to the off
    /// control.
    /// </summary>
    public void OnSoundOnButtonClicked()
    {
        PlayerPrefs.SetInt("Sound", 1);
        Debug.Log("Sound Off");
        soundOnButton.SetActive(false);
        soundOffButton.SetActive(true);
        SoundManager.instance.SoundClick();
    }
    public void OnSoundOffButtonClicked()
    {
        PlayerPrefs.SetInt("Sound", 0);
        Debug.Log("Sound On");
        soundOnButton.SetActive(true);
        soundOffButton.SetActive(false);
        SoundManager.instance.SoundClick();
    }

    /// <summary>
    /// Charges 5 credits only when LastLogin exists and is under an hour old; a first spin, or one
    /// after an hour, is free. In every case LastLogin is then reset to now and the spin screen
    /// opens.
    /// </summary>
    public void OnSpinButtonClicked()
    {
        if (!PlayerPrefs.HasKey("LastLogin"))
        {
            PlayerPrefs.SetString("LastLogin", System.DateTime.UtcNow.ToString());
        }
        else if ((System.DateTime.UtcNow - System.DateTime.Parse(PlayerPrefs.GetString("LastLogin"))).TotalHours >= 1)
        {

            PlayerPrefs.SetString("LastLogin", System.DateTime.UtcNow.ToString());
        }
        else
        {
            Debug.Log("Dedusted 5 credits from Balance");
            GameController.instance.balanceAmount -= 5;
            GameController.instance.SetBalanceAmount(GameController.instance.balanceAmount);
        }

        PlayerPrefs.SetString("LastLogin", System.DateTime.UtcNow.ToString());
        spinScreen.SetActive(true);

    }

    void DisplayTimeRemaining()
    {
        // Whole minutes since the last spin; label shows 60 minus that in two digits, e.g. 25
        // minutes gives "00.35" and 55 gives "00.05".
        int minutes = (int)(System.DateTime.UtcNow - System.DateTime.Parse(PlayerPrefs.GetString("LastLogin"))).TotalMinutes;
       
        Debug.Log("Remaining Minutes : "+(60- minutes));
        // At exactly 60 minutes the formatted value is already "00", so anything past an hour
        // shows 00.00 rather than a negative count.
        if (minutes >60)
        {
            timeText.text = "00.00";
        }
        else
        {
            timeText.text = "00." + (60 - minutes).ToString("00");
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

    }

    /// <summary>
    /// Calls DisplayTimeRemaining at once and then every 60 seconds; OnCloseButtonClicked cancels
    /// it by name.
    /// </summary>
    public void StartTime()
    {
        InvokeRepeating("DisplayTimeRemaining",0,60f);
    }

    /// <summary>
    /// Applies the saved sound state; an unset pref reads 0 and takes the off path.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            OnSoundOffButtonClicked();
           
        }
        else
        {
           
            OnSoundOnButtonClicked();
        }
        spinScreen.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
