using ru.evrevex.logic;
using ru.evrevex.spades;

/// <summary>
/// The logics' interstitial requests to UnityAdsController: shown only while ads are enabled,
/// otherwise answered at once as not loaded. Unity Ads loads by itself, so a load asks nothing.
/// </summary>
public class InterstitialAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_show_interstitial":
				if (((MainGameController)Controller).AdEnable)
				{
					SendEvent(new LogicEventArgs("on_show_unity_interstitial"));
				}
				else
				{
					SendActiveLogic("end_interstitial_not_loaded", null);
				}
				break;
		}
	}
}
