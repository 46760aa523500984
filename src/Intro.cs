/*
 * Plays the level's intro cutscene in place of gameplay. The constructor hides the main camera and
 * the target, parks the minimap under the first UI screen as inactive, and starts the cutscene.
 * UpdateState never changes state. When the cutscene finishes, the handler restores the camera and
 * target, marks the level complete, sets the first-start flag and switches the game to the menu
 * state.
 */
using UnityEngine;

public class Intro : LevelState
{
	private Camera _mainCamera;
	private GameObject _cutscene;

	private bool _cutsceneComplete;

	public Intro(GameManager input)
	{
		_mainCamera = Camera.main;
		input.ShowEmptyScreen ();

		SetupMinimap (input);
		SetupCutscene (input);
		
		//Debug
		Debug.Log("Preload > Level: "+ input.levelIn.GetCurrentLevel().info.id+" loaded");
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override LevelState UpdateState (GameManager input)
	{
		// GetMouseButton stays true for every frame the button is held, so Skip can be called on
		// several frames in a row.
		if (Input.GetMouseButton (0) || Input.touchCount > 0) 
		{
			_cutscene.GetComponent<CinemaDirector.Cutscene>().Skip();
		}

		return this;
	}

	private void SetupMinimap(GameManager input)
	{
		input.minimap = NJGMap.instance.transform;
		input.minimap.parent = input.uiManager.Screens [0].stateOn.transform;
		input.minimap.gameObject.SetActive (false);
	}

	private void SetupCutscene(GameManager input)
	{
		input.target.gameObject.SetActive (false);
		_mainCamera.gameObject.SetActive (false);

		_cutscene = GameObject.Instantiate (input.levelIn.GetCurrentLevel().cutscene.gameObject);
		_cutscene.GetComponent<CinemaDirector.Cutscene> ().Play ();
		_cutscene.GetComponent<CinemaDirector.Cutscene>().CutsceneFinished += HandleCutsceneFinished;
	}

	private void HandleCutsceneFinished (object sender, CinemaDirector.CutsceneEventArgs e)
	{
		// The cutscene object is destroyed before the camera comes back, so the two never show
		// together.
		Object.Destroy(_cutscene);
		_cutsceneComplete = true;

		_mainCamera.gameObject.SetActive (true);
		GameRoot.instance.game.target.gameObject.SetActive (true);
				
		SaveLoader.SaveLevelStatus (GameRoot.instance.game.levelIn.GetCurrentLevel().info.id, CourseStatus.complete);
		PlayerPrefsExt.SetBool (PlayerPrefsExt.PrefKeys.firstStart, true);

		GameRoot.SetStateByType (StateEnum.MenuState);
	}

	protected override void Dispose ()
	{
	}
}
