/*
 * Plays a short scene before free driving. The constructor spawns a copy of the truck's driver 10
 * units to the player's right and tweens it to the driver door over the 2-unit duration. It also
 * points a close front camera at the truck and starts a timer with that same duration. When the
 * timer fires, CutsceneEnd sets the completion flag, plays a start sound and destroys the
 * character, and the next UpdateState hands over to Freeride.
 */
using UnityEngine;

public class FreerideCutscene: LevelState
{
	private float _duration;
	private bool  _complete;

	private Timer _cutsceneTimer;

	private GameObject _character;

	public FreerideCutscene (GameManager input)
	{
		_duration = 2f;

		input.ShowEmptyScreen ();

		PlaceIdleCharacter(input);
		SetUpCutsceneTimer ();
		SetUpCamera (input.player);
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override LevelState UpdateState (GameManager input)
	{
		if (_complete) 
		{
			// Pushes the truck down with a force of 10 as control passes to Freeride.
			input.player.GetComponent<Rigidbody>().AddForce(Vector3.up * -10);

			LevelState s = new Freeride(input);
			Dispose ();
			return s;
		}

		_cutsceneTimer.Tick ();
		return this;
	}

	private void SetUpCutsceneTimer()
	{
		_cutsceneTimer = new Timer ();
		_cutsceneTimer.onTimeUp += CutsceneEnd;
		_cutsceneTimer.SetTimeLimit = _duration;
		_cutsceneTimer.StartTimer ();
	}

	private void SetUpCamera(Transform target)
	{
		Camera.main.transform.parent.GetComponent<GoatCamera> ().target = target;
		Camera.main.transform.parent.GetComponent<GoatCamera> ().mode = GoatCameraMode.FrontViewClose;
	}

	private void PlaceIdleCharacter(GameManager input)
	{
		var startPoint = input.player.position;
		startPoint += input.player.right * 10;

		var lookPoint = input.player.GetComponent<Truck>().driverDoor;

		// The door's height is set to the start point's height so that LookAt and the tween keep
		// the character level. This moves the truck's driver-door transform itself, not a copy.
		lookPoint.position = new Vector3 (lookPoint.position.x, startPoint.y, lookPoint.position.z);

		_character = GameObject.Instantiate(input.player.GetComponent<Truck>().driver);
		_character.transform.position = startPoint;
		_character.GetComponent<DriverBehavior> ().SetSpeed (1);
		_character.transform.LookAt (lookPoint);

		iTween.MoveTo(_character, iTween.Hash("position", lookPoint, "time", _duration, "easeType",  iTween.EaseType.linear));
	}

	private void CutsceneEnd()
	{
		_complete = true;
		// The timer is reset so it does not keep running after the scene has ended.
		_cutsceneTimer.Reset ();
		
		GameRoot.Sound.PlayStartGameRandom ();
		
		GameObject.Destroy (_character);
	}

	protected override void Dispose ()
	{
	}
}
