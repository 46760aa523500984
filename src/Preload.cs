/*
 * Builds a level before play. If an output level matches the current level's info, the constructor
 * spawns the player as ManagerCar and the target, sets the weather to follow the player and turns
 * off traffic. It then either plays the level's cutscene or reports the game as loaded at once.
 * UpdateState lets forward input skip the cutscene and waits for the loaded flag. Three level ids
 * then save progress and return to the menu with an Empty state, while any other level moves on to
 * Briefing.
 */
using UnityEngine;

public class Preload : LevelState
{
	private Camera _mainCamera;
	private GameObject _cutscene;

	public Preload(GameManager input)
	{
		// With no matching output level nothing is set up and GameLoaded is never called, so
		// UpdateState keeps returning this state.
		if (input.levelOut.SelectLevelOutput (input.levelIn.GetCurrentLevel().info)) 
		{
			input.ShowEmptyScreen ();
			_mainCamera = Camera.main;
			
			// SetupWeather reads input.player and SetupCutscene deactivates input.target, so both
			// spawn steps must run before them.
			SetupMinimap (input);
			SetupDefaultPlayer (input);
			SetupDefaultTarget (input);
			SetupWeather (input);
			SetupNavigationAI (input);

			SetupCutscene(input);

			GameRoot.Ads.PrepareAds();

			Debug.Log ("Preload > Level: " + input.levelIn.GetCurrentLevel ().info.id + " loaded");
		}
		else 
		{
			Debug.LogError("Preload > LevelOutput NotFound!");
		}
	}

	private void SetupCutscene(GameManager input)
	{
		if (input.levelIn.GetCurrentLevel ().cutscene != null) 
		{
			_mainCamera.gameObject.SetActive (false);
			input.target.gameObject.SetActive (false);

			_cutscene = GameObject.Instantiate (input.levelIn.GetCurrentLevel().cutscene.gameObject);
			_cutscene.GetComponent<CinemaDirector.Cutscene> ().Play ();
			_cutscene.GetComponent<CinemaDirector.Cutscene>().CutsceneFinished += HandleCutsceneFinished;
		} 
		else 
		{
			input.GameLoaded();
		}
	}

	private void HandleCutsceneFinished (object sender, CinemaDirector.CutsceneEventArgs e)
	{
		GameRoot.instance.game.target.gameObject.SetActive (true);
		_mainCamera.gameObject.SetActive (true);
		// The sender is the cutscene that finished. After it is destroyed, Unity's overloaded null
		// check treats _cutscene as null, which stops further Skip calls in UpdateState.
		CinemaDirector.Cutscene cutScene = (CinemaDirector.Cutscene)sender;
		GameObject.Destroy (cutScene.gameObject);
		GameRoot.instance.game.GameLoaded ();
	}

	public override LevelState UpdateState (GameManager input)
	{
		if (_cutscene != null && VirtualInput.GetAxis (VirtualInput.Axis.Vertical) > 0)
		{
			_cutscene.GetComponent<CinemaDirector.Cutscene>().Skip();
		}

		if (input.gameLoaded)
		{
			// Each of these three ids saves the level as complete and sets its own progress flag.
			// It then switches to the menu, disposes the game and returns Empty instead of going
			// on to Briefing.
			if(input.levelIn.GetCurrentLevel().info.id == 199)
			{
				SaveLoader.SaveLevelStatus (GameRoot.instance.game.levelIn.GetCurrentLevel().info.id, CourseStatus.complete);
				PlayerPrefsExt.SetBool (PlayerPrefsExt.PrefKeys.firstStart, true);

				GameRoot.SetStateByType (StateEnum.MenuState);

				LevelState s = new Empty();
				Dispose ();
				GameRoot.Game.Dispose ();
				return s;
			}

			if(input.levelIn.GetCurrentLevel().info.id == 299)
			{
				SaveLoader.SaveLevelStatus (GameRoot.instance.game.levelIn.GetCurrentLevel().info.id, CourseStatus.complete);
				PlayerPrefsExt.SetBool (PlayerPrefsExt.PrefKeys.eveningLevelsComplete, true);
				
				GameRoot.SetStateByType (StateEnum.MenuState);
				
				LevelState s = new Empty ();
				Dispose ();
				GameRoot.Game.Dispose ();
				return s;
			}

			if(input.levelIn.GetCurrentLevel().info.id == 399)
			{
				SaveLoader.SaveLevelStatus (GameRoot.instance.game.levelIn.GetCurrentLevel().info.id, CourseStatus.complete);
				PlayerPrefsExt.SetBool (PlayerPrefsExt.PrefKeys.daytimeLevelsComplete, true);
				
				GameRoot.SetStateByType (StateEnum.MenuState);
				
				LevelState s = new Empty ();
				Dispose ();
				GameRoot.Game.Dispose ();
				return s;
			}

			// Gives the truck a downward velocity of 5 before control passes to Briefing.
			input.player.GetComponent<Rigidbody>().velocity = Vector3.up * -5;
			return new Briefing(input);
		}

		return this;
	}

	private void SetupDefaultPlayer(GameManager input)
	{
		// The player always starts as ManagerCar; Investigation later branches on this spawn type.
		SpawnType spawnType = SpawnType.ManagerCar;
		input.levelIn.GetCurrentLevel ().spawnController.SelectPlayerByType (spawnType);

		Transform protoPlayer = input.levelIn.GetCurrentLevel ().spawnController.GetPlayer;
		Transform player = input.levelOut.GenerateSpawnByType (protoPlayer, spawnType);

		input.SetPlayer (player);
	}

	private void SetupDefaultTarget(GameManager input)
	{
		SpawnType spawnType = SpawnType.Target;
		
		Transform protoTarget = input.levelIn.GetCurrentLevel ().target;
		Transform target = input.levelOut.GenerateSpawnByType (protoTarget, spawnType);
		
		input.SetTarget (target);
	}

	private void SetupMinimap(GameManager input)
	{
		input.minimap = NJGMap.instance.transform;
		input.minimap.parent = input.uiManager.Screens [0].stateOn.transform;
		input.minimap.gameObject.SetActive (false);
	}

	private void SetupWeather(GameManager input)
	{
		WeatherManager.instance.SetWeather (input.levelIn.GetCurrentLevel().info.weather);

		WeatherManager.instance.PlayWeather ();

		WeatherManager.instance.SetTarget = input.player.gameObject;
	}

	private void SetupNavigationAI(GameManager input)
	{
		// Only deactivates the spawner; no cars are despawned at this stage.
		input.levelOut.carSpawner.gameObject.SetActive (false);
	}

	public override void SwitchState ()
	{
		base.SwitchState ();
	}

	protected override void Dispose ()
	{
   	}
}
