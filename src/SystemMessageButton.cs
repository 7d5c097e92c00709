/*
 * A configurable message-box button. SetButton stores an action, localizes the label, picks a
 * sprite by color code and toggles an icon. A click raises OnButtonClick with the stored action.
 */
using System.Runtime.CompilerServices;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class SystemMessageButton : MonoBehaviour
{
    public Button button;
    public Image imageButton;
    public Text textButton;
    public GameObject iconObj;
    public Sprite[] imagesSpr;
    private string action;

    public event MainGameController.DChanged OnButtonClick;

    private void Start()
    {
        // Start clears the action, so SetButton has to run after Start or its action is lost.
        action = string.Empty;
        OnButtonClick += delegate(object[] a) { };
    }

    public void SetButton(string _action, string _text, string _color, bool _isActiveIconObj)
    {
        action = _action;
        textButton.text = TextManager.GetString(_text);
        // "g" and "r" select sprites 1 and 2; any other code uses sprite 0.
        switch (_color)
        {
            case "g":
                imageButton.sprite = imagesSpr[1];
                break;
            case "r":
                imageButton.sprite = imagesSpr[2];
                break;
            default:
                imageButton.sprite = imagesSpr[0];
                break;
        }
        iconObj.SetActive(_isActiveIconObj);
    }

    public void OnClick()
    {
        OnButtonClick(action);
    }
}
