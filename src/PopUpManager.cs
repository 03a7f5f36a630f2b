/*
 * Shows and hides one message popup for other scripts through the static popupInstance, tracking
 * whether it is open in isPopupOpened; OKClicked also empties the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpManager : MonoBehaviour
{

    public GameObject PopUpPanel;
    public bool isPopupOpened;
    public Text PopUpText;
	public static PopUpManager popupInstance;
	// Use this for initialization
    private void Awake()
    {
        popupInstance = this;
    }

	public void OKClicked()
    {
        PopUpText.text = string.Empty;
        isPopupOpened = false;
        PopUpPanel.SetActive(false);

    }

    public void PopUpOpen(string popupstring)
    {
        PopUpPanel.SetActive(true);
        PopUpText.text = popupstring;
        isPopupOpened = true;
    }

}
