/*
 * Runs the collections mail screen over Photon. Entering builds the mail model, shows a loader and
 * starts the Photon controller. End then chains the connection steps: loader shown, main connect,
 * join lobby and fetch mail, and on success it parses the JSON mails into the model. Btn handles
 * send, delete, claim and share actions on a mail item, and leaving to the lobby. OnExit empties
 * the model, disconnects Photon and hides the panels.
 */
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using LitJson;
using UnityEngine;

public class Collections : SpadesUnityLogicAdvanced
{
    /// <summary>
    /// Holds the mail models on screen. It is created anew on each entry and emptied on exit, and
    /// End reads it when a claim reply arrives.
    /// </summary>
    private ItemCollectionsCollection collectionsMail;

    public Collections()
    {

    }

    public override void OnEnter(params object[] args)
    {
        Controller.MainGameMode = MainGameController.GameMode.Collections;

        collectionsMail = new ItemCollectionsCollection(Controller);
        ParentAdvanced.DoGlobalEvent(this, "on_init_collections", collectionsMail, "collections", Controller.gameOptions.sound);
		ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");
        ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING...");
        ParentAdvanced.DoGlobalEvent(this, "on_photon_controller_init", Controller);
    }

    private void GetMail()
    {
        // The language is "en" for every system language except Russian, which requests "ru".
        var language = "en";
        
        if(Application.systemLanguage == SystemLanguage.Russian)
        {
            language = "ru";
        }

        Controller.photonRequestQueue.Enqueue(new GetMailCmd(Controller, language, 2));
    }

    #region Btn

    public override void Btn(params object[] args)
    {
        UnityEngine.Debug.Log(args[0]);
        switch ((string)args[0])
        {
            case "btn_collections_action":
                // Button events carry their payload as a nested array: the action name first, then
                // the mail model.
                args = args[1] as object[];
                string action = (string)args[0];
                IMFGModel model = (IMFGModel)args[1];
                UnityEngine.Debug.Log(model);

                switch (action)
                {
                    case "send":
                        if (model.Type == MFGTypes.COLLECTIONS_INCOMING_REQUEST)
                        {
                            // ItemId holds two numbers joined by '_', the collection index and
                            // then the item index, so "3_5" reads collection 3, item 5. A missing
                            // part or a non-number throws.
                            int collectionIndex = int.Parse(((CollectionsMail)model).ItemId.Split('_')[0]);
                            int itemIndex = int.Parse(((CollectionsMail)model).ItemId.Split('_')[1]);
                            int itemCount = ((ItemCollectionsWidget)Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[collectionIndex].items[itemIndex].count;
                            
                            // Sending goes ahead only when more than one copy is held; with a
                            // count of 1 or 0 the button does nothing.
                            if (itemCount > 1)
                            {
                                Mod("mod_send_item", ((CollectionsMail)model).ItemId, ((CollectionsMail)model).Id, ((CollectionsMail)model).BannerUrl);
                            }
                        }
                        break;

                    case "delete":
                        // Deletion is acknowledged to the server for every mail type, but only
                        // incoming items and requests are removed from the local model below.
                        Controller.photonRequestQueue.Enqueue(new AckMailCmd(Controller, new int[] { model.Id }, 1, true));
                        break;

                    case "claim":
                        Controller.photonRequestQueue.Enqueue(new ClaimRewardCmd(Controller, model.Id));
                        break;

                    case "share":
                        if (model.Type == MFGTypes.COLLECTIONS_COMPLETED)
                        {
                            var title = "Well job - well done!";
                            var description = "Collection " + ((CollectionsMail)model).CollectionName + " is completed.";
                            // The share image is the banner with ".jpg" replaced by "_fb.jpg", so
                            // "banner.jpg" becomes "banner_fb.jpg".
                            var imageUrl = ((CollectionsMail)model).BannerUrl.Replace(".jpg", "_fb.jpg");

                            ParentAdvanced.DoGlobalEvent(this, "on_fb_app_share", string.Empty, title, description, imageUrl);
                        }

                        break;
                }

                if (model.Type == MFGTypes.COLLECTIONS_INCOMING_ITEM || model.Type == MFGTypes.COLLECTIONS_INCOMING_REQUEST)
                {
                    if (action == "delete")
                    {
                        collectionsMail.Remove(model);
                    }
                }

                break;

            case "btn_mail_escape":
                Controller.SetActiveLogic("Lobby");
                break;

            case "btn_bkg_click":
                args = args[1] as object[];
                // Only a click on the loader's background leaves for the lobby; other backgrounds
                // are ignored.
                if ((string)args[0] == "loader")
                {
                    Controller.SetActiveLogic("Lobby");
                }
                break;
        }
    }

    #endregion

    #region End

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_photon_connected":
                Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(Controller));
                break;

            case "end_joined_lobby":
                GetMail();
                break;

            case "end_server_disconnect":
                break;

            case "end_get_mail":
                // The reply payload is a nested array: a success flag, then the raw JSON response.
                args = (object[])args[1];

                if ((bool)args[0])
                {
                    UnityEngine.Debug.Log("END GET MAIL" + (string)args[1]);
                    ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
                    ParentAdvanced.DoGlobalEvent(this, "on_show_mail");
                    ShowMail((string)args[1]);
                }
                else
                {
                    UnityEngine.Debug.LogError("GET MAIL FAILED!");
                }
                break;

            case "end_claim_reward":
                args = (object[])args[1];
                
                UnityEngine.Debug.Log((bool)args[0]);

                // The matching mail is marked read whatever the logged success flag says, and the
                // loop stops at the first id match.
                foreach (IMFGModel model in collectionsMail.Models)
                {
                    if (model.Id == (int)args[1])
                    {
                        model.NotRead = false;
                        break;
                    }
                }
                break;

            case "end_system_loader_show":
                // This is the first network step of the chain: the connect reply leads to the
                // lobby join, and the lobby reply leads to GetMail.
                Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));
                break;
        }
    }

    #endregion

    #region LOGIC

    private void ShowMail(string response)
    {
        var data = JsonMapper.ToObject(response);

        for (int i = 0; i < data["mails"].Count; ++i)
        {
            // Entries of the "mails" array are added one by one, in response order.
            collectionsMail.Add(data["mails"][(i)]);
        }
    }

    private void ClearCollection()
    {
        collectionsMail.RemoveAll();
    }

    #endregion

    public override void OnExit(params object[] args)
    {
        ClearCollection();

        // Leaving this screen always drops the Photon connection that the entry chain opened.
        PhotonNetwork.Disconnect();
        ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_collections");
    }
}
