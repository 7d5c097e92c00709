/*
 * Shows Unity Ads placements in answer to global events and reports outcomes through
 * SendActiveLogic, logging most steps to MainSettings.GA. An interstitial ends in either
 * end_interstitial_showed or end_interstitial_not_loaded: when its result arrives, or at once when
 * ads are not ready. Rewarded videos come in two kinds, each tagged with the player's UUID as
 * gamerSid. Only a finished view yields a reward event.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ru.evrevex.logic;

public class UnityAdsController : AssignerBase, IAssigner
{
    /// <summary>
    /// Placement ids handed to Advertisement.Show, one per ad kind.
    /// </summary>
    string interstitialId = "video";
    string rewardedVideoid = "rewardedVideo";
    string doubleDailyBonus = "dailyBonus";

    /// <summary>
    /// Credit amount that is both logged and sent with mod_refresh_balance after a completed
    /// rewarded video.
    /// </summary>
    int rewardQty = 100;

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "_on_show_unity_interstitial":
                ShowAd();
                break;

            case "on_show_unity_rewarded_video":
                ShowRewardedVideo((string)args.Args[0]);
                break;
        }
    }

    public void ShowAd()
    {
        // The readiness check names no placement, so it is not tied to interstitialId.
        if (Advertisement.IsReady())
        {
            MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Interstitial Unity"));

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleInterstitialResult;
            Advertisement.Show(interstitialId, options);
        }
        else
        {
            MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Interstitial False"));
            // An ad that is not ready is reported the same way as a failed show.
            SendActiveLogic("end_interstitial_not_loaded", null);
        }
    }

    public void ShowRewardedVideo(string rewardedVideoType)
    {
        // When ads are not ready, or the type is neither "watch_ads" nor "double_daily_bonus",
        // nothing is shown, logged or sent.
        if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();

            switch (rewardedVideoType)
            {
                case "watch_ads":
                    // The UUID's colons are written as %3A, their URL escape; for example, "a:b"
                    // becomes "a%3Ab".
                    options.gamerSid = MainSettings.UUID.Replace(":", "%3A");
                    options.resultCallback = HandleRewardedVideoResult;
                    Advertisement.Show(rewardedVideoid, options);
                    break;

                case "double_daily_bonus":
                    // The same escaped UUID plus an escaped ":double_bonus" suffix, for example
                    // "a%3Ab%3Adouble_bonus", which separates this reward from watch_ads.
                    options.gamerSid = MainSettings.UUID.Replace(":", "%3A") + "%3Adouble_bonus";
                    options.resultCallback = HandleDoubleDailyBonusResult;
                    Advertisement.Show(doubleDailyBonus, options);
                    break;
            }
        }
    }

    private void HandleInterstitialResult(ShowResult result)
    {
        // A skipped interstitial counts as shown; only Failed maps to end_interstitial_not_loaded.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed.");
                SendActiveLogic("end_interstitial_showed", null);
                break;
            case ShowResult.Skipped:
                Debug.Log("Video was skipped.");
                SendActiveLogic("end_interstitial_showed", null);
                break;
            case ShowResult.Failed:
                Debug.Log("Video failed to show.");
                SendActiveLogic("end_interstitial_not_loaded", null);
                break;
        }
    }

    private void HandleRewardedVideoResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded " + rewardQty + " credits.");
                MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Rewarded Video"));
                // Only a finished view credits rewardQty; skipped and failed views are just
                // logged.
                SendActiveLogic("mod_refresh_balance", new object[] { rewardQty });
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Rewarded Video Skipped"));
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Rewarded Video Failed"));
                break;
        }
    }

    private void HandleDoubleDailyBonusResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. Double daily bonus");
                MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show X2 Daily Bonus"));
                // Skipped and failed double-bonus views send nothing, so end_double_daily_bonus
                // means a full view.
                SendActiveLogic("end_double_daily_bonus");
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show X2 Daily Bonus Skipped"));
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show X2 Daily Bonus Failed"));
                break;
        }
    }
}
