/*
 * Drives the loading scene: picks the interface language, waits a moment, then either loads the
 * "Spades" game scene at once if the social controller reports a logged-in user or shows the login
 * and guest buttons. A social login loads the game only after the profile callback has stored the
 * user data in ProfileSingleton, while the guest button loads it straight away. Start must run
 * before the first Update, because the coroutine started there reads the social controller found
 * in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine.UI;

public class SceneLoaderController : MonoBehaviour
{
    public Text loaderText;
    private string gameScene = "Spades";

    public ISocialController socialController;
    public AdviceLoadingController advicePanel;
    public RectTransform loaderPanel;
    public Button socialLogin;
    public Button guestLogin;
    public Text[] textObjects;

    bool firstUpdate;
    bool quitKey;
    bool authStart;

    void Start()
    {
        // A saved language choice overrides the system language. Only Russian, Spanish, Portuguese
        // and French map to their own files; every other system language falls back to English.
        string lang = PlayerPrefs.GetString("save_language", string.Empty);

        if (lang.Length == 0)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    TextManager.LoadLanguage("russian");
                    break;
                case SystemLanguage.Spanish:
                    TextManager.LoadLanguage("spanish");
                    break;
                case SystemLanguage.Portuguese:
                    TextManager.LoadLanguage("portuguese");
                    break;
                case SystemLanguage.French:
                    TextManager.LoadLanguage("french");
                    break;
                default:
                    TextManager.LoadLanguage("english");
                    break;
            }
        }
        else
        {
            TextManager.LoadLanguage(lang);
        }

        // Requires a GameObject named "FBApi" that carries an FBController.
        socialController = GameObject.Find("FBApi").GetComponent<FBController>();
        firstUpdate = true;
        quitKey = true;
        authStart = false;

        // The profile arrives as a positional array with id, name, avatar, auth flag and friends
        // at indices 0 to 4, so this order must match what the controller sends.
        socialController.OnProfileResult += (object[] args) => {
            ProfileSingleton.Instance.SetData("id", args[0]);
            ProfileSingleton.Instance.SetData("name", args[1]);
            ProfileSingleton.Instance.SetData("avatar", args[2]);
            ProfileSingleton.Instance.SetData("auth", args[3]);
            ProfileSingleton.Instance.SetData("friends", args[4]);
            ProfileSingleton.Instance.SetIsCreateNow(false);

            socialLogin.gameObject.SetActive(false);
            guestLogin.gameObject.SetActive(false);
            loaderPanel.gameObject.SetActive(true);
            LoadLevel();
        };

        socialController.OnDeepLinkResult += (object[] args) => {

            ProfileSingleton.Instance.SetData("link", args[0]);
        };

        Localization();
    }

    void Update()
    {
        if (firstUpdate)
        {
            firstUpdate = false;
            // The coroutine is started by name, so the method must keep the name Pause; the
            // firstUpdate flag makes this happen only once.
            StartCoroutine("Pause");
        }
    }

    void NonLogged()
    {
        socialLogin.gameObject.SetActive(true);
        guestLogin.gameObject.SetActive(true);
        loaderPanel.gameObject.SetActive(false);
    }

    void LoadLevel()
    {
        SceneManager.LoadScene(gameScene);
    }

    IEnumerator Pause()
    {
        // The login state is checked once, one second after the first frame, and a later change
        // does not run this branch again.
        yield return new WaitForSeconds(1);

        Debug.Log("FB.IsLoggedIn " + socialController.IsLoggedIn);

        advicePanel.Show(socialController.IsLoggedIn);

        if (socialController.IsLoggedIn)
        {
            LoadLevel();
        }
        else
        {
            NonLogged();
        }
    }

    public void OnBtnClick(string name)
    {
        switch (name)
        {
            case "fb":
                quitKey = false;
                authStart = true;
                // The scene is not loaded here; the OnProfileResult handler loads it once the
                // profile arrives.
                socialController.Do("LogIn");
                break;
            case "guest":
                // Guest play skips the ProfileSingleton setup and loads the scene immediately.
                quitKey = false;
                socialLogin.gameObject.SetActive(false);
                guestLogin.gameObject.SetActive(false);
                loaderPanel.gameObject.SetActive(true);
                LoadLevel();

                break;
        }
    }

    /// <summary>
    /// Uses the same lookup as the profile component: each Text's GameObject name is the key.
    /// </summary>
    void Localization()
    {
        foreach (Text txt in textObjects)
        {
            if (txt != null)
            {
                string key = txt.name;
                txt.text = TextManager.GetString(key);
            }
        }
    }
}
