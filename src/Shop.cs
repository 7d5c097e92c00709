/*
 * Runs the shop page and remembers which logic opened it, so Back can return there. Purchase
 * receipts are saved in the controller and sent to the web API from OnUpdate. isUpdate is true on
 * entry and after each purchase, and the next update with stored receipts sends all of them and
 * clears it. A purchase also turns ads off. When the page transition ends, a waiting offer is
 * shown and reported to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class Shop : SpadesUnityLogicAdvanced
{
    /// <summary>
    /// Each time this is set, the stored receipt list is sent once as a whole.
    /// </summary>
    private bool isUpdate = false;
    /// <summary>
    /// Logic name passed as args[0] on entry, used by the back button.
    /// </summary>
    private string previousLogic;

    /// <summary>
    /// 
    /// </summary>
    public override void OnEnter(params System.Object[] args){

        previousLogic = "Lobby";
        // Without arguments, Back returns to Lobby.
        if(args.Length > 0){
            previousLogic = (string)args[0];
        }

        isUpdate = true;

        Controller.MainGameMode = MainGameController.GameMode.Shop;

        DoGlobalEvent("on_set_no_ads", Controller.AdEnable);
        DoGlobalEvent("on_show_page", 1);
    }

    

    /// <summary>
    /// 
    /// </summary>
    public override void OnUpdate(params System.Object[] args){
        if(isUpdate == true){
            // While no receipts are stored the flag stays set, and the check repeats every update
            // until one is added.
            if(Controller.receipts.Count > 0){
                isUpdate = false;
                for(int i = 0; i < Controller.receipts.Count; i++){
                    Request(i);
                }
            }
        }
    }



    /// <summary>
    /// Builds the send_receipt POST for the receipt at index, with its payload parsed into JSON.
    /// </summary>
    private void Request(int index){
        string skuProductId = Controller.receipts[index].ItemId;
        Dictionary<string, System.Object> data = new Dictionary<string,System.Object>();
        
        string receipt = Controller.receipts[index].Payload;
        data.Add("uid", Controller.DeviceId);
        data.Add("game", Controller.nameGame);

        data.Add("transactionId", Controller.receipts[index].TransactionId);

        data.Add("store", "gp");
        
        
        JsonData js = JsonMapper.ToObject(receipt);
        data.Add("receipt", js);
        
        Debug.Log("SHOP SEND RECEIPT");
        DoGlobalEvent("on_afapi_request", "send_receipt", data, "POST");
    }



    /// <summary>
    /// 
    /// </summary>
    public override void Btn(params System.Object[] args){
        switch((string)args[0]){
            case "btn_show_page":
                args = (object[])args[1];
                // Page 1 is this shop and has no case.
                int numPage = (int)args[0];
                switch(numPage){
                    case 0:
                        Controller.SetActiveLogic("Lobby", new System.Object[]{"key"});
                        break;
                    case 2:
                        Controller.SetActiveLogic("Leaderboard");
                        break;
                    case 3:
                        Controller.SetActiveLogic("Help");
                        break;
                    case 4:
                        Controller.SetActiveLogic("Options");
                        break;
                }
                break;
        case "btn_shop_item_click":
            Debug.Log("btn_shop_item_click");
            break;   
        case "btn_back_to_previous":
            switch(previousLogic){
                case "Lobby":
                    Controller.SetActiveLogic("Lobby", new System.Object[]{"key"});
                    break;
                case "OnlineLobby":
                    // A shop opened from the online lobby goes back to Start rather than to
                    // OnlineLobby.
                    Controller.SetActiveLogic("Start");
                    break;
                default:
                    Controller.SetActiveLogic(previousLogic);
                    break;
            }
            break;
        case "btn_offer_close":
            DoGlobalEvent("on_hide_offer");
            break;
        case "btn_offer_buy":
            DoGlobalEvent("on_hide_offer");
            System.Object[] objects = Controller.offers.GetPurchase();
            if(objects != null){
                DoGlobalEvent("on_offer_buy", objects);
            }
            break;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public override void End(params System.Object[] args){
        switch((string)args[0]){
            case "end_transition_page":
                DoGlobalEvent("on_shop_ready");
                // Offers are checked only after the page transition ends. GetOfferDetails returns
                // null when none is waiting.
                System.Object[] objects = Controller.offers.GetOfferDetails();
                if(objects != null){
                    ShowOfferRequest();
                    DoGlobalEvent("on_show_offer", objects);
                }
                break;
            case "end_shop_purchased":
                args = (object[])args[1];

                Debug.Log(" end_shop_purchased");
                // args[0] is the item id, and args[1] a JSON string whose Payload and
                // TransactionID fields make the receipt.
                JsonData receiptJSON = JsonMapper.ToObject((string)args[1]);
                Receipt receipt = new Receipt((string)args[0], (string)receiptJSON["Payload"], (string)receiptJSON["TransactionID"]);
                Controller.receipts.Add(receipt);
                Controller.SaveReceipts();
                
                // The next OnUpdate sends every stored receipt, including this one.
                isUpdate = true;

                // Any purchase turns ads off, and the page's no-ads display is updated.
                Controller.AdEnable = false;
                 DoGlobalEvent("on_set_no_ads", Controller.AdEnable);
                 
                break;
        case "end_shop_failed":
            Debug.Log("END SHOP FAILED");
            break;
        case "end_shop_restored":
            Debug.Log("END SHOP RESTORED");
            break;
        case "end_offer_timer":
            DoGlobalEvent("on_hide_offer");
            break;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public override void OnExit(params System.Object[] args){
        DoGlobalEvent("on_shop_hide");
        DoGlobalEvent("on_hide_offer");
    }

    /* server request */

    private void ShowOfferRequest(){
        Dictionary<string, System.Object> data = new Dictionary<string,System.Object>();
        data.Add("cmd", "show_offer");       
        data.Add("uid", Controller.DeviceId);

        DoGlobalEvent("on_afapi_request", "show_offer", data, "POST");
    }

}
