/*
 * Unity component that builds the game's logic controller on Awake from the producer string and
 * the game name read from a MainSettings on the same GameObject, then drives it each frame. Start
 * attaches a debug logger to the controller's global events. The first Update calls Init once, and
 * every Update passes the frame time to OnUpdate and stores the active state's type name in state.
 * On quit or pause, a single-player game is saved through the MainGameController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class GameMainLogic : MonoBehaviour {
	private ILogicControllerAdvanced controller;
	
	/// <summary>
	/// Flipped on the first Update that has a controller, so Controller.Init runs only once.
	/// </summary>
	private bool init = false;

	public ILogicControllerAdvanced Controller {
		get {
			return controller;
		}
		protected set {
			controller = value;
		}
	}

	private int countDebugGUI = 10;
	private List<string> debugGUI = new List<string>();
	public string gameProducer = string.Empty;
	public string state = string.Empty;

	public string nameGame { get; set; }

	public int freeGamesCount { get; set; }
	
	// Use this for initialization
	void Awake() {
		
		Application.targetFrameRate = 30;
		Application.runInBackground = true;

		Controller = CreateController();
	}
	
	ILogicControllerAdvanced CreateController() {
		
        // If MainSettings is missing from this GameObject, GetComponent returns null and reading
        // nameGame throws.
        var mainSettings = GetComponent<MainSettings>();

        nameGame = mainSettings.nameGame;

        return InitGameController(gameProducer, nameGame);
		
	}
	
	private ILogicControllerAdvanced InitGameController(string gameProducer, string _nameGame) {

		// Only the exact producer string "Evrevex Inc." is recognised. Any other value throws, so
		// Awake fails and Controller stays unset.
		switch ( gameProducer ) {
		
		case "Evrevex Inc.":
				return Controller = new MainGameController ( this, _nameGame );
		
		default:
				throw new Exception ( "Unable to create logic. Unknown type of game: " + gameProducer );
		}
	}
	
	// Use this for initialization
	void Start () {
		Controller.OnGlobalEvent += new DLogicEvent( OnGlobalEventDebug );
	}
	
	void OnGUI(){
	}
	
	// Update is called once per frame
	void Update () {
		
		// Init waits for the first frame, after Start has attached the debug handler, so events
		// raised during Init are already logged.
		if ( !init && Controller != null ) {
			init = !init;
			Controller.Init();
		}
				
		Controller.OnUpdate( Time.deltaTime );

		state = Controller.Active.GetType().Name;
	}

	void OnGlobalEventDebug( object sender, LogicEventArgs args){
		
		Debug.LogWarning(DemoDebug.ToStringEvent(args));
	}
	
	void OnApplicationQuit(){
        Debug.LogError("OnApplicationQuit");
        Debug.Log(((MainGameController)Controller).MainGameMode);
        // The casts rely on the controller being a MainGameController, the only type
        // InitGameController builds; saving needs an existing game of type SINGLE and Single mode.
        if ((((MainGameController)Controller).game != null && ((MainGameController)Controller).game.gameType == GameTypes.SINGLE) &&
            ((MainGameController)Controller).MainGameMode == MainGameController.GameMode.Single)
        {
            Debug.Log(" >>> ");
           ( (MainGameController)Controller).SaveSingleGame();
        }
	}

    void OnApplicationPause(bool isPaused)
    {
        Debug.LogError("OnApplicationPause " + isPaused);
        Debug.Log(((MainGameController)Controller).MainGameMode);
        // Only the change into pause saves; resuming saves nothing.
        if (isPaused && (((MainGameController)Controller).game != null && ((MainGameController)Controller).game.gameType == GameTypes.SINGLE) &&
            ((MainGameController)Controller).MainGameMode == MainGameController.GameMode.Single)
        {
            Debug.Log(" >>> ");
            ((MainGameController)Controller).SaveSingleGame();
        }
    }
}
