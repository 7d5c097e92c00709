/*
 * Holds the signed-in profile as one lazily created shared instance, whose fields callers fill one
 * key at a time through SetData.
 */
using ru.evrevex.spades;
using Stores;
using System.Collections.Generic;
using UnityEngine;

public class ProfileSingleton
{
    private static ProfileSingleton instance;
    private ProfileSingleton()
    {
        // A new instance starts with isCreateNow true until SetIsCreateNow or the property setter
        // changes it.
        isCreateNow = true;
    }

    public bool isCreateNow { get; set; }
    public string id { get; set; }
    public string name { get; set; }
    public string avatar { get; set; }
    public AuthType auth { get; set; }
    public List<string> friends { get; set; }
    public string link { get; set; }

    public static ProfileSingleton Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ProfileSingleton();
            }
            return instance;
        }
    }

    public void SetIsCreateNow(bool _isCreateNow) {
        this.isCreateNow = _isCreateNow;
    }

    public void SetData(string key, object value) {
        Debug.Log(key + " " + value);
        // Keys other than these six are logged and ignored. "auth" expects a boxed int to convert
        // to AuthType, and "friends" stores the caller's list reference, not a copy.
        switch (key)
        {
            case "id": id = (string)value; break;
            case "name": name = (string)value; break;
            case "avatar": avatar = (string)value; break;
            case "auth": auth = (AuthType)((int)value); break;
            case "friends": friends = (List<string>)value; break;
            case "link": link = (string)value; break;
        }
    }
}
