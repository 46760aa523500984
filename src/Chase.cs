/*
 * Runs a timed chase: the constructor starts a timer with a limit of 200 and arms every active
 * child of the target that has an AverageDestruction component as a runner. Each UpdateState call
 * checks the end conditions first, then refreshes the HUD and ticks the timer. A runner reports
 * its capture through its Destroyable event, which records it and destroys its object. The timer's
 * time-up event only sets a flag, which the next update reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chase: LevelState 
{
	private Timer _minigameTimer;
	private bool _timeUp;

	private List<Transform> _runawayTargets;
	private List<Transform> _caughtTargets;

	public Chase(GameManager input)
	{
		SetUpMinigameTimer (200f);
		SetUpRunawayTargets (input);
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override LevelState UpdateState (GameManager input)
	{
		// Time-up is checked first, so a capture on the same frame as time-up still ends in
		// Failure.
		if (_timeUp) 
		{
			LevelState s = new Failure (input);
			s.Init();
			Dispose ();
			return s;
		}

		// If setup found no runners, the level fails at once instead of 0 caught equalling 0
		// runners and counting as Success.
		if (_runawayTargets.Count == 0) 
		{
			LevelState s = new Failure (input);
			s.Init();
			Dispose ();
			return s;
		}

		// Caught runners are never removed from _runawayTargets, so Success needs every one of
		// them in _caughtTargets.
		if (_caughtTargets.Count == _runawayTargets.Count) 
		{
			LevelState s = new Success (input);
			s.Init();
			Dispose ();
			return s;
		}

		input.UpdateHealth(input.player.GetComponent<Truck>().HitPoints);
		input.UpdateTimer(Timer.TimeStatusInString(_minigameTimer.GetTimeRest));

		var speed = Mathf.Abs(input.player.GetComponent<Drivetrain>().velo);
		// The 3.6 factor turns 25 into 90, and F0 shows it with no decimals.
		input.UpdateSpeedometer((speed * 3.6f).ToString("F0"));

		var distance = Mathf.Abs(Vector3.Distance(input.target.position, input.player.position));
		input.UpdateDistanceometer(distance.ToString("F0"));

		input.uiManager.SwitchSteerArrows (SettingsController.instance.virtualInput);

		_minigameTimer.Tick ();
		return this;
	}
		                    
	private void SetUpRunawayTargets(GameManager input)
	{
		_caughtTargets = new List<Transform> ();
		_runawayTargets = new List<Transform> ();

		for (int i = 0; i < input.target.childCount; i++) 
		{
			var child = input.target.GetChild(i);

			// Armed children must also carry PedestrianAI, AstarAI and Destroyable, because each
			// GetComponent result is used without a null check.
			if (child.GetComponent<AverageDestruction>() != null && child.gameObject.activeSelf) 
			{
				child.GetComponent<PedestrianAI>().enabled = true;
				child.GetComponent<AstarAI>().enabled = true;
				child.GetComponent<Destroyable>().DestroyEvent += OnRunnerCollected;

				_runawayTargets.Add(child);
			}
		}
	}

	private void SetUpMinigameTimer(float timeLimit)
	{
		_minigameTimer = new Timer ();
		_minigameTimer.StartTimer ();
		_minigameTimer.SetTimeLimit = timeLimit;
		_minigameTimer.onTimeUp += MinigameTimeIsUp;
	}

	private void MinigameTimeIsUp()
	{
		_minigameTimer.onTimeUp -= MinigameTimeIsUp;
		_timeUp = true;
	}

	private void OnRunnerCollected(Transform runner)
	{
		_caughtTargets.Add (runner);
		GameObject.Destroy (runner.gameObject);
	}

	protected override void Dispose ()
	{
	}
}
