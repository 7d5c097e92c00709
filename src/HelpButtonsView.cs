/*
 * Shows or hides a row of help buttons by scaling the rect to one or zero. It disables the button
 * at the selected index, enables the rest, and forwards each click as a logic event carrying the
 * button's name.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;

public class HelpButtonsView : GameComponentBase, IGameComponent
{
	public RectTransform rectTransform;
	public Button[] buttons;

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
		// The caller wraps the real arguments in an outer array, so that array is unwrapped before
		// the index is read.
		args = args[0] as object[];
		Refresh((int)args[0]);
	}
	
	private void Refresh(int index)
	{
		for(int a = 0; a < buttons.Length; a++)
		{
			if(a == index)
			{
				buttons[a].interactable = false;
			}
			else
			{
				buttons[a].interactable = true;
			}
		}
	}

	public void OnBtnClick( string name ){
		OnResult( this, new LogicEventArgs(name) );
	}
	
}
