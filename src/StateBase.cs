/*
 * Base component for states tagged with a StateEnum: EnterState and LeaveState set the active flag
 * and show or hide this GameObject together, and subclasses can override both.
 */
using UnityEngine;

public class StateBase : MonoBehaviour
{
	public StateEnum stateType;
	public bool disableGameRootCheck;

	private bool _isActive = false;

	void OnEnable()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	public bool isActive
	{
		get { return this._isActive; }
	}

	public virtual void EnterState()
	{
		this._isActive = true;
		this.gameObject.SetActive(true);
	}

	public virtual void LeaveState()
	{
		this._isActive = false;
		this.gameObject.SetActive(false);
	}
}
