/*
 * Abstract base for ad request notifiers: subclasses call the three protected raise methods to
 * fire the success, failure or pending events. Each method copies the event to a local before the
 * null check, so a listener removed mid-call cannot cause a null invocation.
 */
using UnityEngine;
using CompleteProject.SDK_Mng;

public abstract class AdNotifier
{
	protected NetConnectionChecker connectionChecker;

	public event AdRequestFailDelegate onAdsFail;
	public event AdRequestSuccessDelegate onAdsSuccess;
	public event AdRequestPendingDelegate onAdsPending;

	protected virtual void AdRequestSuccess()
	{
		var ev = onAdsSuccess;
		if (ev != null)
			ev();
	}

	protected virtual void AdRequestFail()
	{
		var ev = onAdsFail;
		if (ev != null)
			ev();
	}

	protected virtual void AdRequestPending()
	{
		var ev = onAdsPending;
		if (ev != null)
			ev();
	}

	public delegate void AdRequestFailDelegate ();
	public delegate void AdRequestPendingDelegate ();
	public delegate void AdRequestSuccessDelegate ();

}
