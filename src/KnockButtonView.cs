/*
 * Shows a single action button whose label and styling follow the state passed to SetKnockButton:
 * pass, knock with a value, or gin. These states select index 0, 1 or 2 into the colour, font size
 * and label offset tables, and any other state hides the button. Pressing nudges the label down 10
 * units and swaps in the pressed sprite; releasing undoes both and raises btn_knock.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;

public class KnockButtonView : GameComponentBase, IGameComponent
{
	public RectTransform rectTransform;
    public Image mainButtonImage;
    public Text textOnButton;
    public SoftShadow textShadow;

    public Color32[] cButton;
    public Color32[] cText;
    public Color32[] cShadow;

    public Sprite[] mainButtonSprites;

    /// <summary>
    /// Font size and label Y position for each state, indexed like cButton, cText and cShadow, so
    /// every table needs at least three entries.
    /// </summary>
    private int[] textSize = new int[]{ 120, 100, 140 };
    private float[] firstTextPositionY = new float[] {17f , -5.8f, 17};

    public override event DLogicEvent OnResult;

	void Start()
	{
        Hide();
	}

    public override void Show(params object[] args)
	{
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	public override void Hide(params object[] args)
	{
        rectTransform.localScale = new Vector3(0f, 0f, 0f);
	}

    public void SetKnockButton(params object[] args)
    {
        // The real arguments arrive wrapped in an outer array: the state name, then the knock
        // value.
        args = args[0] as object[];

        Debug.Log("KnockButtonView - SetKnockButton: " + (string)args[0]);

        //args[0]  //pass/knock/gin
        //args[1] knock value

        switch((string)args[0])
        {
            case "pass":
                Refresh("PASS", 0);
            break;

            case "knock":
                // Knock puts its value on a second line; for example, a value of 7 gives
                // "KNOCK\n7".
                Refresh("KNOCK\n" + (int)args[1], 1);
            break;

            case "gin":
                Refresh("GIN", 2);
            break;

            default:
                Hide();
            break;
        }
    }

    private void Refresh(string textOnButton, int index)
    {
        Show();
        
        this.textOnButton.text = textOnButton;

        mainButtonImage.color = cButton[index];
        this.textOnButton.color = cText[index];
        textShadow.effectColor = cShadow[index];
        this.textOnButton.fontSize = textSize[index];
        // anchoredPosition is a struct, so it is copied, changed and written back.
        Vector2 v = this.textOnButton.GetComponent<RectTransform>().anchoredPosition;
        v.y = firstTextPositionY[index];
        this.textOnButton.GetComponent<RectTransform>().anchoredPosition = v;
    }
    
    public void OnPointerDown()
    {
        Debug.Log("KnockButtonView - OnPointerDown");
        Vector2 v = textOnButton.GetComponent<RectTransform>().anchoredPosition;
        // Down and up shift the label by the same 10 units, so a matched pair leaves it where
        // Refresh placed it.
        v.y = v.y - 10f;
        textOnButton.GetComponent<RectTransform>().anchoredPosition = v;

        mainButtonImage.sprite = mainButtonSprites[1];
    }

    public void OnPointerUp()
    {
        Debug.Log("KnockButtonView - OnPointerUp");
        Vector2 v = textOnButton.GetComponent<RectTransform>().anchoredPosition;
        v.y = v.y + 10f;
        textOnButton.GetComponent<RectTransform>().anchoredPosition = v;

        mainButtonImage.sprite = mainButtonSprites[0];

        // The event fires on release, after the sprite and label are restored.
        OnResult( this, new LogicEventArgs("btn_knock") );
    }
}
