/*
 * Stops the truck and shows the driver standing beside it, facing the target, until a 2-unit timer
 * ends; then it hands over to Investigation. The constructor spawns a driver copy at whichever
 * front door is nearer the target and chooses the matching over-the-shoulder camera mode. It then
 * makes the camera follow that character smoothly. Order matters here: SetUpCamera reads
 * _character, so PlaceIdleCharacter must run before it.
 */
using UnityEngine;

public class InvestigationCutscene: LevelState
{
	private float _duration;
	private bool  _complete;

	private Timer _cutsceneTimer;

	private GameObject _character;

	public InvestigationCutscene (GameManager input)
	{
		_duration = 2f;

		input.ShowEmptyScreen ();

		StopPlayerVehicle (input);
		PlaceIdleCharacter(input);
		SetUpTimer ();
		SetUpCamera (_character.transform);
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override LevelState UpdateState (GameManager input)
	{
		if (_complete) 
		{
			LevelState s = new Investigation(input);
			Dispose ();
			return s;
		}

		_cutsceneTimer.Tick ();
		return this;
	}

	private void StopPlayerVehicle(GameManager input)
	{
		input.player.GetComponent<Rigidbody>().velocity = Vector3.zero;
		// Zeroing the velocity only stops the truck for one moment; the drag of 100 keeps it from
		// moving off again.
		input.player.GetComponent<Rigidbody>().drag = 100;
	}

	private void SetUpTimer()
	{
		_cutsceneTimer = new Timer ();
		_cutsceneTimer.onTimeUp += CutsceneEnd;
		_cutsceneTimer.SetTimeLimit = _duration;
		_cutsceneTimer.StartTimer ();
	}

	private void SetUpCamera(Transform target)
	{
		Camera.main.transform.parent.GetComponent<GoatCamera> ().smoothCamera = true;
		Camera.main.transform.parent.GetComponent<GoatCamera> ().target = target;
	}

	private void PlaceIdleCharacter(GameManager input)
	{
		Vector3 startPoint;

		var lookPoint = input.target;
		var doorLeftFront = input.player.GetComponent<Truck> ().driverDoor.position;
		// The right-side door point is taken 1.5 units to the right of the truck's position.
		var doorRightFront = input.player.position;
		doorRightFront += input.player.right * 1.5f;

		float leftFrontDistance = Vector3.Distance(doorLeftFront, lookPoint.position);
		float rightFrontDistance = Vector3.Distance(doorRightFront, lookPoint.position);

		// Ties go to the right door. For example, with a left distance of 8 and a right distance
		// of 12, the character starts at the left door and the left camera mode is used.
		if(rightFrontDistance > leftFrontDistance)
		{
			startPoint = doorLeftFront;
			Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonCloseLeft;
		}
		else
		{
			startPoint = doorRightFront;
			Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonCloseRight;
		}

		_character = GameObject.Instantiate(input.player.GetComponent<Truck>().driver);
		_character.transform.position = startPoint;
		// A speed of 0 keeps the spawned driver standing still.
		_character.GetComponent<DriverBehavior> ().SetSpeed (0f);
		_character.transform.LookAt (lookPoint);

		// From here on, Truck.driver refers to this scene instance instead of what it held before.
		input.player.GetComponent<Truck> ().driver = _character.gameObject;
	}

	private void CutsceneEnd()
	{
		_complete = true;
		_cutsceneTimer.Reset ();
	}

	protected override void Dispose ()
	{
	}
}
