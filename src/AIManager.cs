using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the computer nations one after another and tells its listeners when the last one has
/// finished. Current is set on awake.
/// </summary>
public class AIManager : XMonoObject, IAINationController
{
	public static AIManager Current;

	// computer nations that have not played yet in this round
	private List<NationController> nationToPlayList;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		Current = this;
	}

	public void AIBegins ()
	{
		nationToPlayList = NationManager.Current.AINations ();
		PlayNextNation ();
	}

	/// <summary>
	/// A nation destroyed earlier in the round, or left without buildings, does not play.
	/// </summary>
	private void PlayNextNation ()
	{
		while (nationToPlayList.Count > 0) {
			NationController nationController = nationToPlayList[0];
			nationToPlayList.RemoveAt (0);
			if (nationController.destroyed || nationController.IsAlive () == false) {
				continue;
			}

			// the turn starts as the human's does: income added, units ready
			nationController.PrepareTurn (true, true);
			StartCoroutine (nationController.aiController.AIBegins (this));
			return;
		}

		foreach (IAIManager listener in GetEventListener<IAIManager> ()) {
			listener.AIManagerFinished ();
		}
	}

	public void IAINationControllerFinished (AINationController aiNationController)
	{
		PlayNextNation ();
	}
}
