/*
 * Shows one row for a ranked player with place, name, score, level and avatar. Do dispatches Init,
 * SetAvatar and Destroy, Init also chooses flag sprites that set the local player's row apart, and
 * clicking raises OnAvatarClick with this view.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class LeaderboardScoreItemView : GameComponentBase, IGameComponent
{
    public Text place;
    public Text name;
    public Text score;
    public Text level;
    public Image avatarImage;

    public LeaderboardItemModel model;
    
    public Image[] flags;

    public Sprite[] bigFlagSprites;
    public Sprite[] smallFlagSprites;

    public event MainGameController.DChanged OnAvatarClick;

    // Use this for initialization
    void Start()
    {
        OnAvatarClick += delegate (object[] a) {

        };
    }

    public override void Do(params object[] args)
	{
		switch((string)args[0])
		{
			case "Init":
				// Because place comes first in the arguments, itsMe sits at args[4] and the model
				// at args[5].
				Init((LeaderboardItemModel)args[5], (bool)args[4]);
			break;

            case "SetAvatar":
                SetAvatar((Sprite)args[1]);
            break;
			
			case "Destroy":
				Destroy();
			break;
		}
	}

    private void Init(LeaderboardItemModel _model, bool itsMe)
	{
        place.text = _model.Place.ToString();
        name.text = _model.Nickname;
        score.text = _model.Score.ToString();
        level.text = _model.Level.ToString();

        model = _model;

        // Index 1 of both flag sprite arrays marks the local player; index 0 is used for everyone
        // else.
        if(itsMe)
        {
            flags[0].sprite = bigFlagSprites[1];
            flags[1].sprite = smallFlagSprites[1];
        }
        else
        {
            flags[0].sprite = bigFlagSprites[0];
            flags[1].sprite = smallFlagSprites[0];
        }
    }

    public void OnClick()
    {
        OnAvatarClick(new object[]{ this });
    }

    private void SetAvatar(Sprite avatar)
    {
        // A null sprite keeps the current avatar.
        if(avatar != null)
        {
            avatarImage.sprite = avatar;
        }
    }

    private void Destroy()
    {
        // The game object is removed 0.1 seconds after the call.
        Destroy(gameObject, 0.1f);
    }
}
