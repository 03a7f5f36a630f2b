using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Button_Controller : MonoBehaviour
{

    #region Variables
    public int value;
    public bool isSelected;

    int totalSelectableButtons = 10;

    #endregion

    public void AnimateButton()
    {
        // Punches by half the current scale for 1 second, with 3 vibrations and 0.5 elasticity.
        transform.DOPunchScale(transform.localScale * .5f, 1, 3, .5f);
    }

    public void OnNumberButtonClick()
    {

        // on number click, play sound
        SoundManager.instance.PlaySound(0);
        UIManager.instance.doEraseAllInteractable();
        UIManager.instance.doGoInteractable();
        UIManager.instance.doRandomNonInteractable();

        if (!isSelected) // Not selected
        { // on selection of a ball

            // At most 10 balls can be selected; once at the limit, an alert is shown instead.
            if (GameController.instance.selectedButton < totalSelectableButtons)
            {
                // on selection of a ball
                GameController.instance.selectedButton = GameController.instance.selectedButton + 1;
                AnimateButton();

                GameController.instance.SetSelectButton(transform);
                isSelected = true;

                // On selection of a ball, add balls to user selected list array
                GameController.instance.AddToList(value);
            } else
            {
                GameController.instance.DisplaySimpleAlert();
            }


        } else
        {
            // on de-selection of a ball
            GameController.instance.selectedButton = GameController.instance.selectedButton - 1;
            AnimateButton();
            GameController.instance.SetNormalWithoutFaceButton(transform);
            isSelected = false;

            // On Unselect, remove balls from user selected list array
            GameController.instance.RemoveFromList(value);
        }

        Debug.Log("SELECTED :" + GameController.instance.selectedButton);
        // The win table updates only for two or more selections; dropping below that leaves the
        // previous text.
        if (GameController.instance.selectedButton > 1)
        {
            WinTableManager.instance.SetText(GameController.instance.selectedButton);
        }

    }

    private void OnEnable()
    {
        // The object name must contain an underscore followed by an integer, for example "Ball_7"
        // gives 7. A name without one throws. The value is parsed again on every enable.
        string[] names = transform.name.Split(new char[] {'_'});
        value = int.Parse(names[1]);
    }

}
