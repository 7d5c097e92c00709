/*
 * Base class for the widgets. It holds a name and a save switch, offers a no-op Do for subclasses
 * to override, and its Save method writes the whole object as JSON into PlayerPrefs.
 */
using UnityEngine;
using Newtonsoft.Json;
using ru.evrevex.spades.models;

public class Widget : IWidget {
    private string name;
    private bool saveEnable;

    public Widget() {}
    public Widget(string name, bool _saveEnable = true) {
        this.name = name;
        this.saveEnable = _saveEnable;
    }

    public virtual void Do(params object[] args) {}

    public string Name {
        get { return this.name; }
        set { this.name = value; }
    }

    public bool SaveEnable {
        get { return this.saveEnable; }
        set { this.saveEnable = value; }
    }

    /// <summary>
    /// Serializes this at its runtime type, so subclass members are included, and stores the JSON
    /// under "saved_" plus Name; when saveEnable is false, nothing is written.
    /// </summary>
    protected virtual void Save() {
        if (!saveEnable) return;
        string serialized = JsonConvert.SerializeObject(this);
        PlayerPrefs.SetString("saved_" + Name, serialized);
    }
}
