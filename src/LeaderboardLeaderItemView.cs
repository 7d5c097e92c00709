/*
 * Shows one row for a top-ranked player. Do dispatches Init, SetAvatar and Destroy. Init fills
 * name, score and level and picks the background and rank sprites by place, and clicking raises
 * OnAvatarClick with this view.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class LeaderboardLeaderItemView : GameComponentBase, IGameComponent
{
    public Text name;
    public Text score;
    public Text level;
    public Image avatarImage;

    public LeaderboardItemModel model;

    public Image bkg;
    public Image placeImage;

    public Sprite[] bkgSprite;
    public Sprite[] rankSprite;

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
				// Init arguments arrive as command, score, nickname, itsMe and record, so the
				// model is at args[4] and itsMe at args[3].
				Init((LeaderboardItemModel)args[4], (bool)args[3]);
			break;

            case "SetAvatar":
                SetAvatar((Sprite)args[1]);
            break;
			
			case "Destroy":
				Destroy();
			break;
		}
	}

	public void Init(LeaderboardItemModel _model, bool itsMe)
	{
        name.text = _model.Nickname;
        score.text = _model.Score.ToString();
        level.text = _model.Level.ToString();

        model = _model;

        // Place is 1-based, so place 1 uses sprite 0, and bkgSprite and rankSprite need an entry
        // for every place shown.
        bkg.sprite = bkgSprite[model.Place - 1];
        placeImage.sprite = rankSprite[model.Place - 1];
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
        // The game object is removed 0.2 seconds after the call.
        Destroy(gameObject, 0.2f);
    }
}
