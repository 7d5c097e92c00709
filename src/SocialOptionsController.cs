/*
 * Bridges the social-login component on the GameObject named "FBApi" to the game logic. Start
 * subscribes to its profile, deep-link and request callbacks and re-raises each one as an OnResult
 * event with a mod_ name. Public methods called from the logic get their real arguments packed as
 * an object[] in args[0] and forward them to socialController.Do as named commands. The login
 * state sets the auth button text and whether the bonus panel is visible. Logout is confirmed by
 * polling IsLoggedIn before the logic is told to unbind.
 */
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class SocialOptionsController : GameComponentBase, IGameComponent
{
    public ISocialController socialController;
    public override event DLogicEvent OnResult;
    public Button authButton;
    public Text authButtonText;
    public RectTransform bonusSocialPanel;

    private void Start()
    {
        // Every other member reads socialController, so Start has to run before any of them.
        socialController = GameObject.Find("FBApi").GetComponent<FBController>();
        socialController.OnProfileResult += delegate (object[] args)
        {
            // The UI is refreshed first, so the button and bonus panel already match the new login
            // when the logic gets the profile.
            Refresh();
            // The profile payload is three strings, an int converted to AuthType and a list of
            // strings, cast in that order.
            OnResult(this, new LogicEventArgs("mod_get_social_profile",
            new object[]
                {
                    (string)args[0],
                    (string)args[1],
                    (string)args[2],
                    (AuthType)(int)args[3],
                    (List<string>)args[4]
                }));
        };
        socialController.OnDeepLinkResult += delegate (object[] args)
        {
            OnResult(this, new LogicEventArgs("mod_get_deep_link", new object[] { (string)args[0] }));
        };
        socialController.OnRequestResult += delegate (object[] args)
        {
            Debug.Log("this.fbController.OnRequestResult");
            Debug.Log(args[1].GetType());
            OnResult(this, new LogicEventArgs("mod_request_result", new object[] { args[0], args[1] }));
        };
    }

    public void Refresh(params object[] args)
    {
        SetTextOnAuthButton(socialController.IsLoggedIn);
        ShowBonusSocialPanel(socialController.IsLoggedIn);
    }

    public void Localization(params object[] args)
    {
        SetTextOnAuthButton(socialController.IsLoggedIn);
    }

    public void AppRequest(params object[] args)
    {
        // The logic packs its arguments into one object[], e.g. args[0] = { "send", id }. Options
        // other than request and send do nothing.
        args = args[0] as object[];
        var option = (string)args[0];
        switch (option)
        {
            case "request":
                socialController.Do("Request", (string)args[1]);
                break;
            case "send":
                socialController.Do("Send", (string)args[1]);
                break;
        }
    }

    public void AppInvite(params object[] args)
    {
        socialController.Do("AppInvite");
    }

    public void AppShare(params object[] args)
    {
        args = args[0] as object[];
        socialController.Do("Share", (string)args[0], (string)args[1], (string)args[2], (string)args[3]);
    }

    public void AppFeed(params object[] args)
    {
        socialController.Do("Feed");
    }

    private void SetTextOnAuthButton(bool isLoggin)
    {
        if (isLoggin)
        {
            authButtonText.text = TextManager.GetString("Log out");
        }
        else
        {
            authButtonText.text = TextManager.GetString("Log in with Facebook");
        }
    }

    private void ShowBonusSocialPanel(bool isLoggin)
    {
        if (isLoggin)
        {
            // Scaling to one or zero shows or hides the panel while the object stays active.
            bonusSocialPanel.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            bonusSocialPanel.localScale = new Vector3(0, 0, 0);
        }
    }

    public void OnButtonClick(string nameButton)
    {
        switch (nameButton)
        {
            case "auth":
                if (!socialController.IsLoggedIn)
                {
                    socialController.Do("LogIn");
                }
                else
                {
                    socialController.Do("LogOut");
                    // Logout is not checked right away; the coroutine waits until IsLoggedIn turns
                    // false.
                    StartCoroutine("CheckForSuccussfulLogout");
                }
                break;
            case "like":
                socialController.Do("Like");
                break;
            case "share":
                socialController.Do("Share", "http://billing.example/share/gr_share.html", string.Empty, string.Empty, "http://billing.example/img/ginrummy_share.png");
                break;
        }
    }

    /// <summary>
    /// While still logged in, it waits 0.1 s and starts a fresh copy of itself by name. Once logged
    /// out, it refreshes the button and panel and raises mod_unbind.
    /// </summary>
    IEnumerator CheckForSuccussfulLogout()
    {
        Debug.Log("CheckForSuccussfulLogout " + socialController.IsLoggedIn);

        if (socialController.IsLoggedIn)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine("CheckForSuccussfulLogout");
        }
        else
        {
            Refresh();
            OnResult(this, new LogicEventArgs("mod_unbind"));
        }

    }
}
