/*
 * Manages two leaderboard button groups, top and bottom. Refresh disables the button at the given
 * index in the named group and enables the rest, and clicks are forwarded as logic events carrying
 * the button's name.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;

public class LeaderboardButtonsView : GameComponentBase, IGameComponent
{
	public RectTransform rectTransform;
	public Button[] topButtons;
	public Button[] bottomButtons;
    public Text[] bottomButtonTexts;
	
    public override event DLogicEvent OnResult;

    public void Show()
    {
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void Hide()
    {
        rectTransform.localScale = new Vector3(0f, 0f, 0f);
    }
	
	public void Refresh(params object[] args)
	{
		// The real arguments arrive wrapped in an outer array: the group name, then the index.
		args = args[0] as object[];
		Refresh((string)args[0], (int)args[1]);
	}
	
	private void Refresh(string typeLb, int index)
	{
		// Any group name other than top or bottom changes nothing.
		switch(typeLb)
		{
			case "top":
				for(int a = 0; a < topButtons.Length; a++)
				{
					if(a == index)
					{
						topButtons[a].interactable = false;
					}
					else
					{
						topButtons[a].interactable = true;
					}
				}
			break;
			
			case "bottom":
				for(int a = 0; a < bottomButtons.Length; a++)
				{
					// Bottom buttons also recolour their text, grey for the selected button and
					// light violet for the others, so bottomButtonTexts must be at least as long
					// as bottomButtons.
					if(a == index)
					{
						bottomButtons[a].interactable = false;
                        bottomButtonTexts[a].color = new Color32(111, 111, 111, 255);
					}
					else
					{
						bottomButtons[a].interactable = true;
                        bottomButtonTexts[a].color = new Color32(195, 175, 255, 255);
					}
				}
			break;
		}
	}

	public void OnBtnClick( string name ){
		OnResult( this, new LogicEventArgs(name) );
	}
	
}
