/*
 * Runs the clue-investigation phase. The constructor shows the investigation screen, disables the
 * truck's driving, places a UI marker over each object tagged Clue under the target, frames the
 * target from above, clears traffic and subscribes to ScoreController's score event. Marker clicks
 * toggle a close camera and a description for one clue and deselect all the others. Once the score
 * event reports a chosen backup, UpdateState picks the next state from the player's spawn type and
 * the level's correct answers, and Dispose unhooks the event and removes the markers and the
 * description.
 */
using UnityEngine;
using System.Collections.Generic;

public class Investigation: LevelState
{
	ScoringObjectType _rightAnswerType;
	ScoringObjectType _playerAnswerType;
	bool _backupSelected;

	private List<Marker3D> _markers;

	public Investigation (GameManager input)
	{
		_markers = new List<Marker3D> ();

		input.ShowInvestigationScreen ();
		DisablePlayerVehicle (input);
		MarkClues (input);
		SetUpCamera (input.target);
		SetupNavigationAI (input);

		ScoreController.instance.scoreIncEvent += OnBackupSelected;

		//Debug
		Debug.Log("Investigation > Level: "+ input.levelIn.GetCurrentLevel().info.id+" loaded");
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override LevelState UpdateState (GameManager input)
	{
		if (_backupSelected) 
		{
			LevelState s;

			// In this branch the player type is ManagerCar, so IsBackupCorrect is true exactly
			// when ManagerCar is among the level's correct answers. A correct answer leads to
			// DrivingAwayCutscene if the output level has a MoveTarget spawn and to Success if it
			// does not; any other answer sets a fail reason and leads to Failure.
			if (input.levelIn.GetCurrentLevel ().spawnController.GetPlayerType == SpawnType.ManagerCar) 
			{
				if (IsBackupCorrect (input) && input.levelOut.GetCurrentLevel.factory.IsSpawnTypeExist (SpawnType.MoveTarget)) {
					s = new DrivingAwayCutscene (input);
				} else if (IsBackupCorrect (input) && !input.levelOut.GetCurrentLevel.factory.IsSpawnTypeExist (SpawnType.MoveTarget)) {
					s = new Success (input);
				} else {
					input.SetFailReason ("Sorry, but you cant help here");
					s = new Failure (input);
				}

				Dispose ();
				return s;
			} 
			else 
			{
				// Any other vehicle type goes to BackupRideCutscene without checking the answer.
				s = new BackupRideCutscene (input);
				Dispose ();
				return s;
			}
		}

		return this;
	}

	private bool IsBackupCorrect(GameManager input)
	{
		SpawnType[] rightSpawnTypes = input.levelIn.GetCurrentLevel ().correctAnswer;
		SpawnType spawnType;

		// A linear search that returns true on the first match; an empty answer array gives false.
		for (int i = 0; i < rightSpawnTypes.Length; i++) 
		{
			spawnType = rightSpawnTypes[i];

			if (spawnType == input.levelIn.GetCurrentLevel().spawnController.GetPlayerType) 
			{
				return true;
			} 
		}

		return false;
	}
	                    
	private void MarkClues(GameManager input)
	{
		List<Transform> clues = FindCluesTransformByTag (input.target);

		// FindCluesTransformByTag always returns a list, so when no clues are found it logs 0 and
		// creates no markers.
		if (clues != null) 
		{
			Debug.Log ("Clues have: " + clues.Count);

			foreach (Transform clue in clues) 
			{
				CreateMarkerFor (clue, input.uiManager.clueMarker);
			}
		}
	}
	    
	private List<Transform> FindCluesTransformByTag(Transform parent)
	{
		var cluesTransform = new List<Transform> ();

		for(int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);

			// A tagged child is collected without searching inside it, so a clue nested under
			// another clue is not found. Untagged children that have children are searched depth
			// first.
			if (child.tag == "Clue") 
			{
				cluesTransform.Add(child);
			}
			else if(child.childCount > 0)
			{
				cluesTransform.AddRange(FindCluesTransformByTag(child));
			}
		}

		return cluesTransform;
	}

	private void CreateMarkerFor(Transform targetTransform, Marker3D customMarkerPrefab = null)
	{
		// Markers are parented under the on-state of Screens[7]. customMarkerPrefab is
		// dereferenced here, so callers must pass one. Each clue also needs a ClueInfo component
		// for its description.
		var go = NGUITools.AddChild (GameRoot.Game.uiManager.Screens [7].stateOn, customMarkerPrefab.gameObject);
		var marker = go.GetComponent<Marker3D> ();
		
		marker.targetTransform = targetTransform;
		
		_markers.Add (marker);
		_markers [_markers.Count - 1].GetComponent<GoatCameraTarget> ().ClickEvent += MarkerSelected;
		_markers[_markers.Count - 1].GetComponent<GoatCameraTarget> ().description = targetTransform.GetComponent<ClueInfo> ().description;
	}

	private void MarkerSelected(object marker)
	{
		// The loop visits every marker, so clicking one switches off all the others.
		for (int i = 0; i < _markers.Count; i++)
		{
			var pointer = _markers[i].GetComponent<GoatCameraTarget> ();

			// This is a reference comparison between the clicked object and each marker's
			// GoatCameraTarget.
			if (pointer == marker && !pointer.selected) 
			{
				pointer.Switch(true);
				GameRoot.Game.uiManager.description.gameObject.SetActive(true);
				GameRoot.Game.uiManager.SetDescriptionLabel(pointer.description);
				Camera.main.transform.parent.GetComponent<GoatCamera>().target = pointer.GetComponent<Marker3D>().targetTransform;
				Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ClueClose;

			} 
			else if (pointer == marker && pointer.selected)
			{
				// Clicking the marker that is already selected deselects it, restores the target's
				// name in the label, hides the panel and returns to the top-down camera.
				pointer.Switch(false);
				GameRoot.Game.uiManager.SetDescriptionLabel(GameRoot.Game.target.name);
				GameRoot.Game.uiManager.description.gameObject.SetActive(false);

				SetUpCamera(GameRoot.Game.target);
			}else 
			{
				pointer.Switch(false);
			}
		}
	}
	        
	private void DisablePlayerVehicle(GameManager input)
	{
		// Destroying the adapter removes the mobile driving input, and disabling Truck stops the
		// vehicle's own update.
		GameObject.Destroy (input.player.GetComponent<MobileControllerAdapter> ());
		input.player.GetComponent<Truck> ().enabled = false;
	}

	private void SetUpCamera(Transform target)
	{
		Camera.main.transform.parent.GetComponent<GoatCamera> ().target = target;
		Camera.main.transform.parent.GetComponent<GoatCamera> ().mode = GoatCameraMode.TopDown;
	}

	private void SetupNavigationAI(GameManager input)
	{
		// Traffic is despawned first and then the spawner is deactivated, so no cars remain and no
		// new ones appear.
		input.levelOut.carSpawner.DespawnAll ();
		input.levelOut.carSpawner.gameObject.SetActive (false);
	}

	private void OnBackupSelected(ScoringObjectType scoreType)
	{
		_playerAnswerType = scoreType;

		_backupSelected = true;
	}

	protected override void Dispose ()
	{
		// Clears the flag and leaves the score event first, then removes all markers and the
		// description panel before the next state takes over.
		_backupSelected = false;
		ScoreController.instance.scoreIncEvent -= OnBackupSelected;

		for (int i = 0; i < _markers.Count; i++)
		{
			GameObject.Destroy(_markers[i].gameObject);
		}

		_markers = null;

		GameRoot.Game.uiManager.SetDescriptionLabel(GameRoot.Game.target.name);
		GameRoot.Game.uiManager.description.gameObject.SetActive(false);
	}
}
