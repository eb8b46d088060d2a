using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The computer's commands for one battle unit. A command moves the unit as far toward its target
/// as it may this turn, then attacks or captures; when that is over, on a later frame than the
/// command, the nation's AINationController hears AIBattleUnitControllerFinished.
/// </summary>
public class AIBattleUnitController : XMonoObject, IBattleUnitController
{
	public BattleUnitController battleUnitController;

	// tiles this unit was told to leave in the current turn
	public List<TileController> evasionTileList = new List<TileController> ();

	// building this unit was last sent to in the current turn
	public TileController targetCaptureBuilding;

	// the attack made after the move; null for a move command
	private AIBattleUnitAttackEvaluation attackEvaluation;

	public void ResetTurnState ()
	{
		evasionTileList.Clear ();
		targetCaptureBuilding = null;
	}

	public void AddEvasionTile (TileController tileController)
	{
		if (evasionTileList.Contains (tileController) == false) {
			evasionTileList.Add (tileController);
		}
	}

	public void AddEvasionTile (List<TileController> tileControllerList)
	{
		evasionTileList.AddIfDoesNotContain (tileControllerList);
	}

	/// <summary>
	/// Path from the unit's tile to target, both included, through this nation's units; empty when
	/// there is none.
	/// </summary>
	public List<TileController> FindPathIgnoringSameNationsBattleUnit (TileController target)
	{
		return XSingleton<BattleUnitPathFinder>.Instance.FindPath (battleUnitController, target, true, false);
	}

	public IEnumerator MoveToTargetCoroutine (TileController target)
	{
		targetCaptureBuilding = target;
		Command (DestinationInCurrentTurn (target), null);
		yield break;
	}

	/// <summary>
	/// Moves to a random tile the unit may move to, with avoidEvasionTile not one it was told to
	/// leave. callback(false) when there is none, and then no command is given.
	/// </summary>
	public IEnumerator MoveRandom (bool avoidEvasionTile, System.Action<bool> callback)
	{
		List<TileController> destinationList = battleUnitController.GetTileMovePossible ();
		destinationList.Remove (battleUnitController.TileController ());
		if (avoidEvasionTile) {
			destinationList.Remove (evasionTileList);
		}

		if (destinationList.Count == 0) {
			callback (false);
			yield break;
		}

		Command (destinationList.GetRandomItem (), null);
		callback (true);
	}

	public IEnumerator AttackEnemyCoroutine (AIBattleUnitAttackEvaluation evaluation)
	{
		Command (DestinationInCurrentTurn (evaluation.moveSource), evaluation);
		yield break;
	}

	/// <summary>
	/// The farthest tile along the cheapest path to target that the unit may move to this turn; its
	/// own tile when it cannot get closer. The tiles it may move to hold no other unit.
	/// </summary>
	private TileController DestinationInCurrentTurn (TileController target)
	{
		List<TileController> movePossibleList = battleUnitController.GetTileMovePossible ();
		List<TileController> pathList = FindPathIgnoringSameNationsBattleUnit (target);
		for (int i = pathList.Count - 1; i > 0; --i) {
			if (movePossibleList.Contains (pathList[i])) {
				return pathList[i];
			}
		}
		return battleUnitController.TileController ();
	}

	private void Command (TileController destination, AIBattleUnitAttackEvaluation attackEvaluation)
	{
		this.attackEvaluation = attackEvaluation;
		battleUnitController.RemoveEventListener ();
		battleUnitController.RegisterEventListener (this);

		// a path of one tile is no move
		if (destination == battleUnitController.TileController ()) {
			Act ();
		} else {
			battleUnitController.Move (XSingleton<BattleUnitPathFinder>.Instance.FindPath (battleUnitController, destination, false, false));
		}
	}

	/// <summary>
	/// Runs where the move ended: attacks, or captures the building it stands on.
	/// </summary>
	private void Act ()
	{
		if (attackEvaluation != null) {
			battleUnitController.Attack (attackEvaluation.defender);
			return;
		}

		if (battleUnitController.CapturePossibleCurrentTile ()) {
			TileController tileController = battleUnitController.TileController ();
			// the owner is read before CaptureBuilding hands the tile over
			bool humanHeadQuarters = tileController.IsHeadQuarters () && tileController.GetNationController () == NationManager.Current.HumanNation ();
			battleUnitController.GetNationController ().CaptureBuilding (tileController);
			if (humanHeadQuarters) {
				CaptureInfoCardManager.Current.OpenLoseCard ();
			}
		}

		StartCoroutine (FinishedCoroutine ());
	}

	/// <summary>
	/// Act may run inside the command, before the nation's coroutine has resumed and marked this
	/// unit as the one in process (up to a frame later), so the nation hears of it two frames on.
	/// </summary>
	private IEnumerator FinishedCoroutine ()
	{
		yield return null;
		yield return null;
		Finished ();
	}

	private void Finished ()
	{
		battleUnitController.GetNationController ().aiController.AIBattleUnitControllerFinished (this);
	}

	public void IBattleUnitController_MoveFinished (BattleUnitController finishedBattleUnit)
	{
		Act ();
	}

	/// <summary>
	/// As for the human's attacks, the defender strikes back when it survived and can reach the
	/// attacker. The action is over when the attack, or the counterattack, has finished; the
	/// attacker may be dead by then.
	/// </summary>
	public void IBattleUnitController_AttackFinished (BattleUnitController finishedBattleUnit)
	{
		finishedBattleUnit.RemoveEventListener (this);

		BattleUnitController defender = attackEvaluation.defender;
		if (finishedBattleUnit == battleUnitController && defender.state != BattleUnitController.State.Dead && defender.amount > 0 && defender.GetBattleUnitAttackPossible ().Contains (battleUnitController)) {
			defender.Attack (battleUnitController);
			defender.RemoveEventListener ();
			defender.RegisterEventListener (this);
			return;
		}

		Finished ();
	}
}
