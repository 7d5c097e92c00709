/*
 * Opens the mailbox over Photon in a chain of steps. Entry shows a loader and initialises the
 * Photon controller. end_system_loader_show queues a connect, end_photon_connected queues a lobby
 * join, end_joined_lobby requests mail, and end_get_mail fills the mail collection from JSON. Mail
 * buttons queue friendship state commands, and leaving clears the collection, disconnects and
 * hides the panels.
 */
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class Mail : ru.evrevex.spades.SpadesUnityLogicAdvanced 
{
    /// <summary>
    /// Created again on each entry and filled from the mail reply.
    /// </summary>
    private MailCollection mails;

    public override void OnEnter(params object[] args)
    {
        Controller.MainGameMode = MainGameController.GameMode.Mail;

        mails = new MailCollection(Controller);
        ParentAdvanced.DoGlobalEvent(this, "on_init_mail", mails, "mail", Controller.gameOptions.sound);
        ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");
        ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING...");
        ParentAdvanced.DoGlobalEvent(this, "on_photon_controller_init", Controller);
    }

    private void GetMail()
    {
        // Region is ru for a Russian system language and en for any other; it is sent with the
        // mail request.
        string region = "en";
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            region = "ru";
        }

        Controller.photonRequestQueue.Enqueue(new GetMailCmd(Controller, region, 1));
    }

    public override void Btn(params object[] args)
    {
        switch ((string)args[0])
        {
            case "btn_mail_action":
                args = args[1] as object[];

                // args[1] must be an IMFGModel. cancel sends the same REJECTED state as reject.
                string param = (string)args[0];
                IMFGModel mailModel = (IMFGModel)args[1];

                switch (param) 
                {
                    case "confirm":
                        Controller.photonRequestQueue.Enqueue(new FriendshipMailCmd(Controller, mailModel.Id, FriendshipStateType.CONFIRMED));
                        break;

                    case "reject":
                        Controller.photonRequestQueue.Enqueue(new FriendshipMailCmd(Controller, mailModel.Id, FriendshipStateType.REJECTED));
                        break;
                    case "block":
                        Controller.photonRequestQueue.Enqueue(new FriendshipMailCmd(Controller, mailModel.Id, FriendshipStateType.BLOCKED));
                        break;
                    case "cancel":
                        Controller.photonRequestQueue.Enqueue(new FriendshipMailCmd(Controller, mailModel.Id, FriendshipStateType.REJECTED));
                        break;
                }

                // Friendship request mails are removed from the list after any action, without
                // waiting for a reply; other mail types stay.
                if (mailModel.Type == MFGTypes.FRIENDSHIP_INCOMING_REQUEST || mailModel.Type == MFGTypes.FRIENDSHIP_OUTGOING_REQUEST)
                {
                    mails.Remove(mailModel);
                }
                break;

            case "btn_mail_escape":
                Controller.SetActiveLogic("Lobby");
                break;

            case "btn_bkg_click":
                args = args[1] as object[];
                // Clicking the background behind the loader returns to the lobby.
                if ((string)args[0] == "loader")
                {
                    Controller.SetActiveLogic("Lobby");
                }
                break;
        }
    }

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

            case "end_get_mail":
                args = (object[])args[1];
                bool result = (bool)args[0];
                // On success args[1] holds the JSON text. A failure only logs and leaves the
                // loader shown.
                if (result)
                {
                    Debug.Log("END GET MAIL" + (string)args[1]);
                    ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
                    ParentAdvanced.DoGlobalEvent(this, "on_show_mail");
                    ShowMail((string)args[1]);
                }
                else
                {
                    Debug.LogError("GET MAIL FAILED!");
                }
                break;

            case "end_system_loader_show":
                Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));
                break;
        }
    }

    private void ShowMail(string response)
    {
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(response);

        // Temporary lists are reset before adding mails, so the refresh calls see only this
        // reply's mails.
        mails.tmpSystemMails = new System.Collections.Generic.List<int>();
        mails.tmpRequestMails = new System.Collections.Generic.List<int>();
        for (int i = 0; i < jsonData["mails"].Count; i++)
        {
            mails.Add(jsonData["mails"][i]);
        }

        mails.RefreshSystemMail();
        mails.RefreshRequestMail();
    }

    private void ClearCollection()
    {
        mails.RemoveAll();
    }

    public override void OnExit(params object[] args)
    {
        ClearCollection();

        // Photon is disconnected on every exit from the mail page.
        PhotonNetwork.Disconnect();

        ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_mail");
    }
    
}
