/*
 * Runs an in-game countdown bonus panel. Ready starts the countdown from the seconds already on
 * the timer against the seconds needed, and Update ticks it down once per second while draining
 * the bar. At zero the panel switches to a collect state that replays a coin animation every three
 * seconds. A click during the countdown shows the reward info for three seconds; a click in the
 * collect state disables the button, spawns ten flying coins and raises mod_get_time_bonus. Show,
 * Hide and Init clear all three timer flags, so showing or hiding the panel stops any running
 * countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;
using System.Collections;
using System.Collections.Generic;

public class IngameTimeBonusView : GameComponentBase, IGameComponent
{
	public RectTransform rectTransform;
	public Image timerBar;
    public Text timerDigits;
    public Text reward;
	public GameObject rewardInfoObj;
	public Button collectButton;
    //coins
    public GameObject coin;
    public RectTransform coinStartPosition;
    public RectTransform coinEndPosition;

    public Text keepOnPlayingTitle;
    public Animation coinAnimation;

    public override event DLogicEvent OnResult;

    public RectTransform parent;

    /// <summary>
    /// Coins spawned for the current collection; DestroyCoins empties it once every coin has
    /// finished its flight.
    /// </summary>
    private List<ParabolaTransition> coins;
    private int currentCoinsCount;
    private int endTransitionCoinsCount;

    //time params
    private int mainSeconds;
    /// <summary>
    /// currentSeconds is the remaining time, counted down by Update; mainSeconds is the full time
    /// needed for the reward.
    /// </summary>
    private int currentSeconds;
    /// <summary>
    /// Fraction of mainSeconds already elapsed when the countdown started, which FillAmount uses to
    /// offset the bar; for example, main 300 and current 240 give (300 - 240) / 300 = 0.2.
    /// </summary>
    private float extraSeconds;

    /// <summary>
    /// Each flag enables one Update branch, and the float declared beside it accumulates that
    /// branch's elapsed seconds.
    /// </summary>
    private bool timerUpdate;
    private float dUpdate;
    private float dAmount;

    private bool timerAnim;
    private float dAnim;

    private bool timerInfo;
    private float dInfo;

    void Start()
    {
        Init();
    }

    void Update()
    {
        //just update in game time bonus
        if(timerUpdate)
        {
            dUpdate += Time.deltaTime;
            if(dUpdate >= 1f)
            {
                // Resetting to zero, rather than subtracting one, drops any frame time beyond the
                // full second.
                dUpdate = 0f;
                currentSeconds--;
                RefreshTimer(currentSeconds);
            }
            
            FillAmount();
        }

        //collect time bonus
        if(timerAnim)
        {
            dAnim += Time.deltaTime;
            if(dAnim >= 3f)
            {
                dAnim = 0f;
                coinAnimation.Play();
            }
        }

        if(timerInfo)
        {
            ShowInfo();
        }
    }
	
	public override void Show(params object[] args)
	{
        Init();
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	public override void Hide(params object[] args)
	{
        Init();
        rectTransform.localScale = new Vector3(0f, 0f, 0f);
	}

    public void Init()
    {
        timerUpdate = false;
        timerAnim = false;
		timerInfo = false;
		rewardInfoObj.SetActive(false);

		dInfo = 0;
        dUpdate = 0f;
        dAnim = 0f;
        dAmount = 0f;

        timerBar.fillAmount = 1f;
        // The countdown display defaults to 05:00 at size 55; the paused and collect states use
        // size 42.
        timerDigits.text = "05:00";
        timerDigits.fontSize = 55;

        collectButton.interactable = false;
    }
	
	public void Ready(params object[] args)
	{
		// The real arguments arrive wrapped in an outer array: seconds on the timer, seconds
		// needed, then the reward amount.
		args = args[0] as object[];
	//args[0] - сколько времени на таймере
	//args[1] - сколько времени надо для получения награды
		Debug.LogError(" >>> start ingame safe");
		// A needed time of -1 means no bonus is running, so the panel pauses instead of starting.
		if((int)args[1] == -1)
		{
			Pause();
			return;
		}

		currentSeconds = (int)args[0];
		mainSeconds = (int)args[1];

		reward.text = "+" + (int)args[2];
	
		StartTimer();
		// Ready is the only shown path that re-enables the collect button after Init, Pause or a
		// click has disabled it.
		collectButton.interactable = true;
	}
	
	public void Pause(params object[] args)
	{
		Debug.LogError(" >>> pause ingame safe");
		timerUpdate = false;
		timerAnim = false;
        coinAnimation.Rewind();
		
		collectButton.interactable = false;
		
		timerDigits.text = TextManager.GetString("PAUSE");
        timerDigits.fontSize = 42;
	}
	
	private void StartTimer()
	{
		dUpdate = 0f;
        dAmount = 0f;
		// A non-positive start skips the countdown and goes straight to the collect state, the
		// same state RefreshTimer enters at zero.
		if (currentSeconds > 0)
        {
            //show current time
            SetTimerInfo(currentSeconds);
			timerBar.fillAmount = 1f - (currentSeconds * 1f)/(mainSeconds * 1f);
			extraSeconds = ((mainSeconds - currentSeconds) * 1f)/mainSeconds * 1f;
            timerUpdate = true;
            timerAnim = false;

            coinAnimation.Rewind();

            timerDigits.fontSize = 55;
        }
        else
        {
            timerUpdate = false;
            timerAnim = true;

            timerDigits.text = TextManager.GetString("COLLECT!");
            timerDigits.fontSize = 42;

            timerBar.fillAmount = 0f;
        }
    }

    private void RefreshTimer(int sec)
    {
        SetTimerInfo(sec);
        if(sec <= 0)
        {
            dUpdate = 0f;
            timerUpdate = false;
            timerAnim = true;

            timerDigits.text = TextManager.GetString("COLLECT!");
            timerDigits.fontSize = 42;

            timerBar.fillAmount = 0f;
        }
    }

    private void SetTimerInfo(int sec)
    {
        // Formats the time as mm:ss with minutes wrapping at 60; for example, 125 seconds gives
        // "02:05".
        string minSec = string.Format("{0:00}:{1:00}", (sec/60)%60, sec%60);
        timerDigits.text = minSec;
    }

    private void FillAmount()
    {
        // dAmount reaches 1 after 1.375 × mainSeconds seconds; with mainSeconds 300 that takes
        // 412.5 seconds.
        dAmount += (Time.deltaTime/ (mainSeconds + mainSeconds * 0.375f));
        if(dAmount < 1f)
        {
            // With extraSeconds 0.2 and dAmount 0.1, the fill is 0.9 - 0.1 - 0.15 = 0.65.
            timerBar.fillAmount = 0.9f - dAmount - 0.75f*extraSeconds;
        } 
        else
        {
            timerBar.fillAmount = 0f;
        }
    }

    public void OnClick()
    {
        if(timerUpdate)
        {
			// Repeat clicks while the info is visible do not restart its three-second timer.
			if(!timerInfo)
			{
				dInfo = 0f;
				//show how much time left
				timerInfo = true;
				rewardInfoObj.SetActive(true);
			}
	
            return;
        }
        if(timerAnim)
        {
            //get coins
            collectButton.interactable = false;
            CoinsGenerate();
            OnResult( this, new LogicEventArgs("mod_get_time_bonus") );
            return;
        }
    }
	
	private void ShowInfo()
	{
		dInfo += Time.deltaTime;
		if(dInfo > 3f)
		{
			dInfo = 0f;
			timerInfo = false;
			rewardInfoObj.SetActive(false);
		}
	}

    public void CoinsGenerate()
    {
        coins = new List<ParabolaTransition>();
        currentCoinsCount = 0;
        endTransitionCoinsCount = 0;
        StartCoroutine(AutoGenerationCoins());
    }

    IEnumerator AutoGenerationCoins()
    {
        // Spawns ten coins, one every 0.02 seconds; each starts at the start marker under parent
        // and flies toward the end marker.
        while(currentCoinsCount < 10)
        {
            GameObject newCoins = Instantiate(coin);
            newCoins.transform.SetParent(parent, false);
            newCoins.transform.localPosition = coinStartPosition.localPosition;

            ParabolaTransition transition = newCoins.GetComponent<ParabolaTransition>();
            coins.Add(transition);

            currentCoinsCount++;
            // The handler is attached before InitTransition starts the flight, so the end of each
            // flight is counted.
            transition.OnEndTransition += HandleOnEndTransition;
            transition.InitTransition(coinEndPosition.localPosition);

            yield return new WaitForSeconds(0.02f);
        }
    }


    void HandleOnEndTransition(object[] args)
    {
        endTransitionCoinsCount++;
        // Once the tenth coin lands, all coins are destroyed half a second later.
        if(endTransitionCoinsCount >= 10)
        {
            StartCoroutine(DestroyCoins());
        }
    }

    IEnumerator DestroyCoins()
    {
        yield return new WaitForSeconds(0.5f);

        // Takes coins from the front and destroys each one until the list is empty.
        while(coins.Count > 0)
        {
            GameObject go = coins[0].gameObject;
            coins.RemoveAt(0);
            Destroy(go);
        }
    }

    public void Localization(params object[] args)
    {
        keepOnPlayingTitle.text = TextManager.GetString("KEEP ON PLAYING");
    }
}
