/*
 * Holds the user's settings and single-game choices. SetOption changes them one at a time, and
 * after each recognized change the whole object is written as JSON to PlayerPrefs.
 */
using Newtonsoft.Json;
using UnityEngine;
namespace ru.evrevex.spades.models
{
    public class GameOptions
    {
        /// <summary>
        /// Point limits indexed by singleGamePoints. Because the array is private, Json.NET leaves
        /// it out of the saved JSON.
        /// </summary>
        private int[] maxlimits = new int[3] { 25, 50, 100 };

        public int authType;

        public bool sound;

        public bool music;

        public bool vibration;

        public bool notification;

        public int singleGameAI;

        public int singleGamePoints;

        public bool singleGameKnockAndGin;

        public GameOptions()
            : base()
        {
            authType = 0;
            sound = true;
            music = true;
            vibration = true;
            notification = false;
            singleGameAI = 1;
            singleGamePoints = 1;
            singleGameKnockAndGin = true;
        }

        /// <summary>
        /// Index lookup: the default singleGamePoints of 1 gives 50, and values outside 0 to 2
        /// throw IndexOutOfRangeException.
        /// </summary>
        public int GetPoints()
        {
            return maxlimits[singleGamePoints];
        }

        /// <summary>
        /// args[0] names the option and args[1] is unboxed to bool or int, so a value of the wrong
        /// boxed type throws InvalidCastException. Unknown names change nothing and skip saving.
        /// </summary>
        public void SetOption(object[] args)
        {
            string name = (string)args[0];
            bool save = true;
            Debug.Log("name " + name);
            switch (name)
            {
                case "sound":
                    sound = (bool)args[1];
                    break;
                case "music":
                    music = (bool)args[1];
                    break;
                case "vibration":
                    vibration = (bool)args[1];
                    break;
                case "notification":
                    notification = (bool)args[1];
                    break;
                case "ai":
                    singleGameAI = (int)args[1];
                    break;
                case "points":
                    singleGamePoints = (int)args[1];
                    break;
                case "knock&gin":
                    singleGameKnockAndGin = (bool)args[1];
                    break;
                default:
                    save = false;
                    break;
            }
            if (save)
            {
                SaveGameOptions();
            }
        }

        public void SaveGameOptions()
        {
            // Public fields are serialized, and the saved_game_options key is overwritten on each
            // call.
            string content = JsonConvert.SerializeObject(this);
            UnityEngine.PlayerPrefs.SetString("saved_game_options", content);
        }
    }
}
