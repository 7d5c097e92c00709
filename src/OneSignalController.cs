/*
 * Links OneSignal to game logic: Start initializes the SDK and subscribes to OnSetData, and
 * OnDestroy unsubscribes. Notifications whose data has md equal to invite become a
 * mod_open_game_invite result carrying the data and the focus flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ru.evrevex.logic;
using ru.evrevex.spades.models;
using LitJson;

public class OneSignalController : GameComponentBase, IGameComponent
{
    private OneSignalClass osc;

    public OneSignalController()
    {

    }

    public override event DLogicEvent OnResult;

    void Start()
    {
        osc = new OneSignalClass();
        osc.Init();

        // Because the event is static, the unsubscribe in OnDestroy keeps it from calling a
        // destroyed component.
        OneSignalClass.OnSetData += HandleOnSetData;
    }

    void OnDestroy()
    {
        OneSignalClass.OnSetData -= HandleOnSetData;
    }

    private void HandleOnSetData(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        Debug.Log("[" + DateTime.Now.TimeOfDay + "]    *** *** *** " + message);

        foreach (var item in additionalData)
        {
            Debug.Log(item.Key + " " + item.Value);
        }

        object _d = null;
        additionalData.TryGetValue("md", out _d);

        if (_d != null && ((string)_d == "invite"))
            OnResult(this, new LogicEventArgs("mod_open_game_invite", new object[] { additionalData, isActive }));
    }
}
