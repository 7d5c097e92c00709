/*
 * Stores one ring name and persists it: every assignment to RingName, including the one made by
 * Do("refresh", name), calls Save at once.
 */
using UnityEngine;
using Newtonsoft.Json;
using ExitGames.Client.Photon;
using ru.evrevex.spades.models;
using ru.evrevex.providers.network;
using ru.evrevex.providers.payment;
using ru.evrevex.providers.assetsmanager;

public class TopRingWidget : Widget {
    private string ringName;

    public TopRingWidget() {}
    public TopRingWidget(string name, bool saveEnable = true) : base(name, saveEnable) {
        // Set through the field directly, so construction does not trigger a save.
        this.ringName = string.Empty;
    }

    public string RingName {
        get { return ringName; }
        set {
            ringName = value;
            Save();
        }
    }

    public override void Do(params object[] args) {
        switch ((string)args[0]) {
            case "refresh": RingName = (string)args[1]; break;
        }
    }
}
