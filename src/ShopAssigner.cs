/*
 * Maps shop events to commands through Do. These cover showing, hiding, the daily bonus spin
 * purchase, instant and offer purchases, the ads setting and localization. Results return
 * unchanged through SendActiveLogic.
 */
using ru.evrevex.logic;

public class ShopAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // on_shop_ready runs Show, and there is no separate shop show event here.
            case "on_shop_ready":
                Do("Show", args.Args);
				break;

			case "on_shop_hide":
                Do("Hide", args.Args);
				break;
				
			case "on_dailybonus_spins_buy":
                Do("BuyDailyBonusSpins", args.Args);
				break;

			case "on_instant_buy":
                Do("InstantBuy", args.Args);
				break;

			case "on_offer_buy":
                Do("OfferBuy", args.Args);
				break;

			case "on_set_no_ads":
                Do("SetNoAds", args.Args);
				break;

			case "on_localization":
                Do("Localization", args.Args);
				break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
