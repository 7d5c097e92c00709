/*
 * Shows the daily bonus indicator. While seconds remain, it counts down once per second in a text
 * timer; at zero it swaps to a sticker that pulses every five seconds. Update drives both modes
 * from flags set by StartTimer and RefreshTimer, and the button reports back through OnResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;

public class DailyBonusIndicatorView : GameComponentBase
{

    public RectTransform rectTransform;

    public GameObject stickerObj;

    public GameObject timerObj;
    public Text timerInfo;
    public Animation animation;
    public Animation blickBigAnim;
    public Animation blickSmallAnim;

    private int seconds;

    private bool timerUpdate;
    private float df;

    private bool timerAnim;
    private float dAnim;

    public override event DLogicEvent OnResult;

    // Use this for initialization
    void Start()
    {
        timerUpdate = false;
        timerAnim = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (timerUpdate)
        {
            df += Time.deltaTime;
            if (df >= 1f)
            {
                df = 0f;
                seconds--;
                RefreshTimer(seconds);
            }
        }

        if(timerAnim)
        {
            dAnim += Time.deltaTime;
            if(dAnim >= 5f)
            {
                dAnim = 0f;
                StartCoroutine(DoAnim());
            }
        }
    }

    /// <summary>
    /// The indicator is shown and hidden by scale, so the object stays active and the countdown in
    /// Update keeps running while it is hidden.
    /// </summary>
    public override void Show(params object[] args)
    {
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
    }

    public override void Hide(params object[] args)
    {
        rectTransform.localScale = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// args[0] wraps {int seconds}. A value of zero or less goes straight to sticker mode and
    /// pulses at once.
    /// </summary>
    public void StartTimer(params object[] args)
    {
        args = args[0] as object[];
        seconds = (int)args[0];

        dAnim = 0f;
        df = 0f;

        if (seconds > 0)
        {
            stickerObj.SetActive(false);
            timerObj.SetActive(true);
            SetTimerInfo(seconds);
            timerUpdate = true;
            timerAnim = false;
        }
        else
        {
            stickerObj.SetActive(true);
            timerObj.SetActive(false);
            timerUpdate = false;
            timerAnim = true;
            StartCoroutine(DoAnim());
        }
    }

    private void RefreshTimer(int sec)
    {
        SetTimerInfo(sec);
        // Reaching zero switches to sticker mode. dAnim stayed at 0 during the countdown, so the
        // first pulse comes five seconds later.
        if(sec <= 0)
        {
            df = 0f;
            stickerObj.SetActive(true);
            timerObj.SetActive(false);
            timerUpdate = false;
            timerAnim = true;
        }
    }

    private void SetTimerInfo(int sec)
    {
        // Hours are not capped at 24, and 3725 seconds shows as 01:02:05.
        string info = string.Format("{0:00}:{1:00}:{2:00}",
        sec / 3600, sec / 60 % 60, sec % 60);
        timerInfo.text = info;
    }

    public void OnGetBonusClick()
    {
        OnResult(this, new LogicEventArgs("btn_get_daily_bonus"));
    }

    private IEnumerator DoAnim()
    {
        animation.Play("ScaleAnimation");
        blickBigAnim.Play("BlickScaleAnim");
        yield return new WaitForSeconds(0.3f);
        // The small glint starts 0.3 seconds after the main scale and the big glint.
        blickSmallAnim.Play("BlickScaleAnim");
    }
}
