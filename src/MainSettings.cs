/*
 * Carries inspector settings and static helpers shared across the game. Awake builds the device
 * identifier in UUID. Start copies the inspector version codes and analytics instance into static
 * fields, so code that reads gameVersionCode, bundleVersionCode or GA before Start sees null. The
 * remaining members are stateless helpers: seat-index translation, PNG avatar storage under
 * Application.persistentDataPath, and parsing of meld strings into Card lists.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using ru.evrevex.spades.models;
using System.Linq;

public class MainSettings : MonoBehaviour {

	public int GAME_VERSION_CODE = 1;
	public int BUNDLE_VERSION_CODE = 1;
	
	public static string gameVersionCode; 
	public static string bundleVersionCode;

    public static string HOST = "game-server.example";
    public static int PORT = 3000;
	public static string uuid = string.Empty;
	public static string UUID { get{ return uuid; } private set{ uuid = value; } }
	
	public string nameGame = string.Empty;

	public static GoogleAnalyticsV4 GA;
	public GoogleAnalyticsV4 googleAnalytics;

    public static int cacheSliceIndex;
	
	protected void Awake() { SetDevId(); }
	
	/// <summary>
	/// UUID is the hex MD5 of the device unique identifier, model and name joined together; if the
	/// Android secure android_id can be read, it is appended after a colon. Any exception from the
	/// Java calls is swallowed, leaving android_id empty so that only the hash is used.
	/// </summary>
	public static void SetDevId() {
		
		string android_id = string.Empty;
		
		try {
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
			AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
        	android_id = secure.CallStatic<string>("getString",contentResolver, "android_id");
		} catch (Exception){
		}
		
		UUID = GetMD5(SystemInfo.deviceUniqueIdentifier + SystemInfo.deviceModel + SystemInfo.deviceName);

		if ( android_id.Length > 0 ) {
			UUID = UUID + ":" + android_id;
		}
	}


	/// <summary>
	/// Bytes come from Encoding.Default, which depends on the platform. Each hash byte becomes two
	/// lowercase hex digits, giving 32 characters.
	/// </summary>
	public static string GetMD5(string text){
		MD5 md5 = MD5.Create(); 
		byte[] bytes = md5.ComputeHash( System.Text.Encoding.Default.GetBytes(text) );
		StringBuilder sBuilder = new StringBuilder();
		
		for (int i = 0; i < bytes.Length; i++){
			sBuilder.Append(bytes[i].ToString("x2"));
		}
		
		return sBuilder.ToString();
	}
	
	// Use this for initialization
	protected void Start () {
		GA = googleAnalytics;		
		
		gameVersionCode = GAME_VERSION_CODE.ToString();
		bundleVersionCode = BUNDLE_VERSION_CODE.ToString();		
	}
	
	/// <summary>
	/// Worked example with multiplayerHumanIndex 1: the correction is 1, so index 1 becomes 2, and
	/// index 2 becomes 3 and then wraps to 1 by subtracting maxIndex.
	/// </summary>
	public static int IndexTranslator( int index, int multiplayerHumanIndex ){
		
		int maxIndex = 2;
		
		int humanIndex = 2;
		
		int globalCorrection = humanIndex - multiplayerHumanIndex;
		
		int _index = index + globalCorrection;
		
		//translate index
		if ( _index > maxIndex ) {
			_index -= maxIndex;
		}
		
		return _index;
	}

    /// <summary>
    /// Shifts the other way: with multiplayerHumanIndex 1 the correction is -1, so index 2 becomes
    /// 1, and index 0 becomes -1 and then 1 after adding maxIndex.
    /// </summary>
    public static int AltIndexTranslator(int index, int multiplayerHumanIndex)
    {
        int maxIndex = 2;

        int humanIndex = 2;

        int globalCorrection =  multiplayerHumanIndex - humanIndex;

        int _index = index + globalCorrection;

        //translate index
        if (_index < 0)
        {
            _index += maxIndex;
        }

        return _index;
    }

    /// <summary>
    /// Applies the same shift and wrap as IndexTranslator, then reports 2 as 0; with
    /// multiplayerHumanIndex 2 the correction is zero, so index 2 returns 0.
    /// </summary>
    public static int NewIndexTranslator(int index, int multiplayerHumanIndex)
    {

        int maxIndex = 2;

        int humanIndex = 2;

        int globalCorrection = humanIndex - multiplayerHumanIndex;

        int _index = index + globalCorrection;

        //translate index
        if (_index > maxIndex)
        {
            _index -= maxIndex;
        }

        if (_index == 2)
            _index = 0;

        return _index;
    }

    public static void SaveTextureToFile(Texture2D texture, string filename){

        try
        {
            // ".png" is appended unless already present; encode or write failures are logged, not
            // thrown.
            File.WriteAllBytes(Application.persistentDataPath + "/" + (filename.EndsWith(".png") ? filename : filename + ".png"), texture.EncodeToPNG());
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
	
	public static Sprite LoadTextureFromFile(string filename, Sprite defaultAvatar){

        try
        {

            byte[] fileData = File.ReadAllBytes(Application.persistentDataPath + "/" + (filename.EndsWith(".png") ? filename : filename + ".png"));

            int w = PlayerPrefs.GetInt("avatar_width", 200);
            int h = PlayerPrefs.GetInt("avatar_height", 200);

            // The PlayerPrefs sizes (default 200) only seed the texture; LoadImage resizes it to
            // the image's own size, which is why the sprite rect reads t2d.width and t2d.height
            // afterwards.
            Texture2D t2d = new Texture2D(w, h, TextureFormat.ARGB32, false);
            t2d.LoadImage(fileData);

            return Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));

        }
        catch (System.IO.DirectoryNotFoundException)
        {
            Debug.LogError("Directory " + Application.persistentDataPath + " Not Found");
            return defaultAvatar;
        }
        catch (System.IO.FileNotFoundException)
        {
            Debug.LogError("File " + filename + " Not Found in " + Application.persistentDataPath + "/");
            return defaultAvatar;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return defaultAvatar;
        }
	}

    public static List<List<Card>> ConvertMelds(string[] melds)
    {
        // Each string is one meld of comma-separated card codes, and each code goes to the Card
        // constructor; two strings give two inner lists in the same order.
        List<List<Card>> result = new List<List<Card>>();
        foreach (var meld in melds)
        {
            var strMeld = meld.Split(',').ToList();

            result.Add(strMeld.Select(x => new Card(x)).ToList());
        }
        return result;
    }
}
