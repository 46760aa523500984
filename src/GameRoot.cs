/*
 * Persistent root that owns the game's managers and a list of state objects and switches between
 * those states. Awake publishes the static instance that every static accessor reads, so the
 * accessors fail before Awake has run. Start then enters the state whose type matches
 * defaultState. A switch deactivates every other state's GameObject and hands control over through
 * LeaveState and EnterState.
 */
using UnityEngine;
using PathologicalGames;


public class GameRoot : MonoBehaviour
{
    public bool resetPrefs;

    public static GameRoot instance { get; private set; }
    public StateBase currentState { get; private set; }

	public SoundManager sound;
    public AdsManager adsManager;

    [HideInInspector]
	public GameObject player;
	public GameManager game;
    public UIManager ui;


    public StateEnum defaultState;
    public StateBase[] states;


    void Awake()
    {
        Debug.Log("GameRoot > awake");
        instance = this;

        if (resetPrefs) 
        {
            Debug.Log("GameRoot > reseting prefs");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            
        }

        PlayerPrefsExt.LoadPrefs();
        
        // The root survives the scene loads that the states trigger, so the managers and instance
        // stay valid across levels.
        DontDestroyOnLoad(gameObject);

    }

	void Start()
	{
        Ads.PrepareAds();

	    foreach (var state in states)
	    {
	        // The first state whose type matches wins; if none matches, only a log line is written
	        // and no state is entered.
	        if (state.stateType == defaultState)  
	        {
	            SetState(state);

	            return;
	        }
	    }

	    Debug.Log("Game Root > No state was loaded!");
	}

    public static void SetStateByType(StateEnum type)
    {
        foreach (var state in instance.states) 
        {
            if (state.stateType == type) 
            {
                SetState(state);
                return;
            }
        }

        Debug.Log("GameRoot > there is no state like: " + type.ToString());
    }

    public static void SetState(StateBase state)
    {
        Debug.Log("GameRoot > set new state: " + state);

        // disable all unnecesary states
        foreach (var s in instance.states) 
        {
            // Every state other than the target gets LeaveState and is deactivated; the target's
            // active flag is not touched here.
            if (state != s) 
            {
                s.LeaveState();
                s.gameObject.SetActive(false);
            }
        }
        
        if (instance.currentState != null)
        {
            // The previous state also receives LeaveState here, even when it is the target itself,
            // so re-entering a state runs leave and then enter.
            instance.currentState.LeaveState();
        }

        instance.currentState = state;
        state.EnterState();
    }

	public static void SetPlayer(GameObject player)
	{
		Debug.Log("GameRoot > set player object: " + player);
		instance.player = player;
	}

	public static SoundManager Sound
	{
		get { return instance.sound; }
	}

	public static Transform Player
	{
		// Requires SetPlayer to have stored a player first.
		get { return instance.player.transform; }
	}

    public static AdsManager Ads
    {
        get { return instance.adsManager; }
    }

	public static GameManager Game
	{
		get { return instance.game; }
	}

    public static UIManager UI
    {
        get { return instance.ui; }
    }


}
