/*
 * Checks the sign-in form before leaving the screen. Empty fields produce a popup naming what is
 * missing, and a malformed email produces another. A valid pair switches to panel 1 and sets the
 * playerLogedin pref; the password is only checked for being non-empty.
 */
using System;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine;

public class PlayerSignIn : MonoBehaviour {

    public InputField EmailId;
    public InputField Password;


	public void SignIn()
	{
        // The prompt is built in the popup's own text, so both fields empty gives "Please Enter
        // Your Username  Password".
        PopUpManager.popupInstance.PopUpText.text = "Please Enter Your";
        
        //show Messages in popup of empty inputfield
        if (String.IsNullOrEmpty(EmailId.text) || String.IsNullOrEmpty(Password.text))
	    {
	        if (String.IsNullOrEmpty(EmailId.text)) 
	            PopUpManager.popupInstance.PopUpText.text += " Username ";

	        if (String.IsNullOrEmpty(Password.text))
	            PopUpManager.popupInstance.PopUpText.text += " Password";

	        PopUpManager.popupInstance.PopUpOpen(PopUpManager.popupInstance.PopUpText.text);

	    }

        //Check Email Is Valid or Not

	    else if (!isValidEmail(EmailId.text))
        {
            PopUpManager.popupInstance.PopUpOpen(" Please Enter Valid Email ");
        }

        else
        {
            //move to lobby scene
            PanelManager.instance.BtnClick(1);
            PlayerPrefs.SetString("playerLogedin","yes");
            
        }

	}

    // Check Email is Valid or Not
    private static bool isValidEmail(string inputEmail)
    {
        string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
            @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
            @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
        Regex re = new Regex(strRegex);
        if (re.IsMatch(inputEmail))
        {
            return (true);
        }
        else
        {
            return (false);
        }
    }
}
