/*
 * Runs one computer-controlled nation's turn by acting with one unit at a time. AIBegins resets
 * the nation's units, decides which buildings will produce which units with the current funds, and
 * starts PrepareNextBattleUnitCoroutine. That coroutine tries a fixed order of commands until one
 * moves a unit, or until one only marks units to clear a path. A moved unit sets waitingCallback
 * until AIBattleUnitControllerFinished restarts the loop; a pass that only marks units sets
 * callPrepareNextBattleUnitCoroutine, so OnUpdate restarts the loop on a later frame. When no unit
 * is left or no command applies, the remaining units are turned over, the reserved units are
 * produced on empty tiles, and the listener is notified.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class AINationController : XMonoObject, IAIBattleUnitController
{
	/// <summary>
	/// The nation this AI plays. Its unit list, buildings, funds and enemy lists feed every
	/// decision below.
	/// </summary>
	public NationController nationController;

	// this will be notified when the AI is finished
	private IAINationController eventListener;

	// battle units that are not completed to perform a turn
	private List<BattleUnitController> battleUnitToProcessList;

	// battle units that are possible to capture building
	private List<BattleUnitController> captureBuildingPossibleBattleUnitList;

	// battleUnitController being processed, but not completed to perform a turn
	private BattleUnitController battleUnitToProcess;

	private AIEvasionTileInfoGroup evasionTileInfoGroup;

	/// <summary>
	/// Gates OnUpdate. Set by AIBegins and cleared by AIFinishedCoroutine, so no queued restart can
	/// fire after the turn has ended.
	/// </summary>
	private bool alive;

	// available number of building to try to capture
	private int maxTargetBuilding;

	/// <summary>
	/// Rebuilt on each call to ReserveProduceBattleUnits. It is read twice: to move units off
	/// reserved tiles during the turn, and to produce units at the end of the turn.
	/// </summary>
	private AINationProduceReserveInfoManager produceReserveInfoManager;

	private bool reservedProduceBattleUnit = false;

	/// <summary>
	/// True from the moment a unit is chosen until AIBattleUnitControllerFinished runs. While it is
	/// set, OnUpdate does nothing, so a second pass of the loop cannot start while a unit is still
	/// acting.
	/// </summary>
	private bool waitingCallback = false;
	/// <summary>
	/// Set when a pass of the loop only sent move-away signals and chose no unit. OnUpdate consumes
	/// it to run the loop again.
	/// </summary>
	private bool callPrepareNextBattleUnitCoroutine = false;

	/// <summary>
	/// Starts the nation's turn. Every unit is reset to not turned over with its AI's per-turn
	/// state (evasion tiles, target building) cleared, and production is reserved, before the loop
	/// begins.
	/// </summary>
	public IEnumerator AIBegins(IAINationController eventListener)
	{
		XAccumulatedTimeManager.Log ();

		alive = true;

		this.eventListener = eventListener;
		battleUnitToProcess = null;

		// find the list of battle unit to process
		battleUnitToProcessList = nationController.BattleUnitListClone ();
		// Units are reset before the capture list is built and production is reserved, so no stale
		// evasion tiles or turnOver flags from the previous turn affect the new decisions.
		foreach (BattleUnitController battleUnitController in battleUnitToProcessList) {
			battleUnitController.SetTurnOverState (false);
			battleUnitController.aiController.ResetTurnState ();
		}

		// find capture possible battle units
		captureBuildingPossibleBattleUnitList = nationController.CaptureBuildingPossibleBattleUnitList ();

		// decide the target of each battle unit and attack
		// if the target is within move and attack possible
		evasionTileInfoGroup = new AIEvasionTileInfoGroup ();

		// Must be set before ReserveProduceBattleUnits, which compares the nation's unit counts
		// against it to decide whether to reserve capture-capable or other units.
		maxTargetBuilding = nationController.EnemyBuildingList (true).Count;
		// Reservation happens before any unit acts. This lets
		// CommandSendSignalBattleUnitToMoveAwayFromProduceReservedTile clear reserved tiles, and
		// ProduceBattleUnitsCoroutine skips a tile that is still occupied.
		ReserveProduceBattleUnits ();

		yield return StartCoroutine (PrepareNextBattleUnitCoroutine ());
	}

	/// <summary>
	/// Restarts the decision loop for passes that chose no unit. The checks come in order: a
	/// finished turn stops everything, and a unit in action blocks the restart. The flag is cleared
	/// before the coroutine starts, so only one restart is queued per request.
	/// </summary>
	protected override void OnUpdate ()
	{
		base.OnUpdate ();

		if (alive == false) {
			return;
		}

		if (waitingCallback) {
			return;
		}

		if (callPrepareNextBattleUnitCoroutine) {
			callPrepareNextBattleUnitCoroutine = false;
			StartCoroutine (PrepareNextBattleUnitCoroutine ());
		}
	}

	/// <summary>
	/// Marks the unit as the one now acting and blocks OnUpdate. Removing the unit from both lists
	/// keeps later passes from choosing it again. PrepareNextBattleUnitCoroutine sets its turnOver
	/// flag on the next pass.
	/// </summary>
	private void SetCurrentBattleUnitToProcess (BattleUnitController battleUnitController)
	{
		waitingCallback = true;
		battleUnitToProcess = battleUnitController;
		battleUnitToProcessList.Remove (battleUnitToProcess);
		captureBuildingPossibleBattleUnitList.Remove (battleUnitToProcess);
	}

	/// <summary>
	/// Builds a candidate list of units that have the captureBuilding attribute and can reach a
	/// capturable building this turn. It picks one at random and moves it toward a headquarters if
	/// one is among its targets, otherwise toward a random target. The callback reports whether any
	/// unit was sent.
	/// </summary>
	private IEnumerator CommandBattleUnitToCaptureBuildingCoroutine (System.Action<bool> callback)
	{
		List<BattleUnitController> captureBUnitList = new List<BattleUnitController> ();
		foreach (BattleUnitController battleUnitController in captureBuildingPossibleBattleUnitList) {
			if (battleUnitController.attribute.captureBuilding == false) {
				continue;
			}

			if (battleUnitController.CapturePossibleBuildingInCurrentTurn (true, false, false) == false) {
				continue;
			}

			captureBUnitList.Add (battleUnitController);
		}

		if (captureBUnitList.Count > 0) {
			SetCurrentBattleUnitToProcess (captureBUnitList.GetRandomItem ());

			// found capturePossible building in current turn
			List<TileController> capturePossibleBuildingList = battleUnitToProcess.CapturePossibleBuildingListInCurrentTurn (true, false, false);

			// ignore that enemy is possible to maintain the building. only decide attack sequence
			TileController targetController = GetHighestTargetBuilding (capturePossibleBuildingList, false);

			yield return StartCoroutine (battleUnitToProcess.aiController.MoveToTargetCoroutine (targetController));
			callback (true);
		} else {
			callback (false);
		}
	}

	/// <summary>
	/// Gives each unit standing on a tile with a production reservation its own tile as an evasion
	/// tile. It returns true if any unit was marked, so the next pass moves those units first.
	/// </summary>
	bool CommandSendSignalBattleUnitToMoveAwayFromProduceReservedTile (List<BattleUnitController> checkList)
	{
		bool signalSend = false;
		foreach (BattleUnitController battleUnitController in checkList) {
			if (produceReserveInfoManager.Exists (battleUnitController.TileController ())) {
				battleUnitController.aiController.AddEvasionTile (battleUnitController.TileController ());
				signalSend = true;
			}
		}
		return signalSend;
	}

	/// <summary>
	/// For each capture-capable unit with a reachable building, it paths to the chosen target while
	/// ignoring its own nation's units. Every other still-pending own unit standing on that path
	/// receives the whole path as evasion tiles. With headQuartersOnly, only paths toward a
	/// headquarters are considered.
	/// </summary>
	private bool CommandSendSignalBattleUnitToMoveAwayFromCapturingPath (bool headQuartersOnly)
	{
		bool signalSend = false;
		foreach (BattleUnitController battleUnit in captureBuildingPossibleBattleUnitList) {
			List<TileController> capturePossibleBuildingList = battleUnit.CapturePossibleBuildingListInCurrentTurn (true, true, false);
			if (capturePossibleBuildingList.Count > 0) {
				// found capturePossible building in current turn
				TileController targetController = GetHighestTargetBuilding (capturePossibleBuildingList, headQuartersOnly);
				if (targetController == null) {
					continue;
				}

				List<TileController> path = battleUnit.aiController.FindPathIgnoringSameNationsBattleUnit (targetController);
				foreach (TileController tileController in path) {
					BattleUnitController otherBattleUnitController = tileController.GetBattleUnitController ();
					if (otherBattleUnitController != null &&
						otherBattleUnitController != battleUnit &&
						battleUnitToProcessList.Contains (otherBattleUnitController) &&
						otherBattleUnitController.turnOver == false) {
						// let move away from the path
						otherBattleUnitController.aiController.AddEvasionTile(path);
                        signalSend = true;
					}
				}
			}
		}

		// Also returns true while earlier marked units are still pending. This sends the loop back
		// to the move-away step instead of letting lower-priority commands run first.
		if (!signalSend && GetMoveAwaySignalReceivedBattleUnitList().Count > 0)
		{
			signalSend = true;
		}

		return signalSend;
	}

	/// <summary>
	/// Pending units that still carry evasion tiles. Units that have already acted or been turned
	/// over leave battleUnitToProcessList, so they drop out of this list.
	/// </summary>
	private List<BattleUnitController> GetMoveAwaySignalReceivedBattleUnitList()
	{
		List<BattleUnitController> unitList = new List<BattleUnitController>();
		foreach (BattleUnitController battleUnitController in battleUnitToProcessList)
		{
			if (battleUnitController.aiController.evasionTileList.Count > 0
				&& battleUnitController.turnOver == false
				)
			{
				unitList.Add(battleUnitController);
			}
		}

		return unitList;
	}

	/// <summary>
	/// Tries the commands in order, stopping at the first success: capture, then stay on an enemy
	/// building, then attack from a tile outside the unit's evasion tiles, then move toward the
	/// nearest building, then move randomly. The marked units are shuffled once, so each step tries
	/// them in the same random order.
	/// </summary>
	private IEnumerator CommandMoveAwayFromCapturingPathCoroutine(System.Action<bool> callback)
	{
		List<BattleUnitController> messageReceivedBattleUnitList = GetMoveAwaySignalReceivedBattleUnitList();
		bool result = false;
		if (messageReceivedBattleUnitList.Count == 0)
		{
			callback(false);
			yield break;
		}

		List<BattleUnitController> messageReceivedBattleUnitListRandomlyArranged = messageReceivedBattleUnitList.CloneRandomlyArranged<BattleUnitController>();
		// select battle unit
		yield return CommandBattleUnitToCaptureBuildingCoroutine(value => result = value);
		if (result)
		{
			callback(true);
			yield break;
		}

		yield return StartCoroutine(CommandStayOnEnemyBuildingCoroutine(messageReceivedBattleUnitListRandomlyArranged, value => result = value));
		if (result)
		{
			callback(true);
			yield break;
		}

		yield return StartCoroutine(CommandAttackEnemyPossibleCoroutine(messageReceivedBattleUnitListRandomlyArranged, true, value => result = value));
		if (result)
		{
			callback(true);
			yield break;
		}

		yield return StartCoroutine(CommandMoveToNearestBuildingCoroutine(messageReceivedBattleUnitListRandomlyArranged, value => result = value));
		if (result)
		{
			callback(true);
			yield break;
		}

		yield return StartCoroutine(CommandMoveRandomlyCoroutine(messageReceivedBattleUnitListRandomlyArranged, value => result = value));
		if (result)
		{
			callback(true);
			yield break;
		}

		// When no step could move any marked unit, all of them are turned over and removed from
		// the lists. Otherwise they would be found again on every pass, and the loop would keep
		// returning to this step.
		CommandTurnOver(messageReceivedBattleUnitListRandomlyArranged);
		callback(false);
	}

	// 진입로를 벗어나는 AI 명령 생성한다
	IEnumerator CommandMoveAwayFromCapturingPath (System.Action<bool> callback)
	{
		List<BattleUnitController> messageReceivedBattleUnitList = GetMoveAwaySignalReceivedBattleUnitList();
		bool result = false;
		if(messageReceivedBattleUnitList.Count == 0)
		{
			callback(false);
			yield break;
		}

		List<BattleUnitController> messageReceivedBattleUnitListRandomlyArranged = messageReceivedBattleUnitList.CloneRandomlyArranged<BattleUnitController>();
		// select battle unit
		yield return StartCoroutine(CommandBattleUnitToCaptureBuildingCoroutine(value => result = value));
		if(result)
		{
			callback(true);
			yield break;
		}

		yield return StartCoroutine(CommandStayOnEnemyBuildingCoroutine(messageReceivedBattleUnitListRandomlyArranged, value => result = value));
		if(result)
		{
			callback(true);
			yield break;
		}

		yield return StartCoroutine(CommandAttackEnemyPossibleCoroutine(messageReceivedBattleUnitListRandomlyArranged, true, value => result = value));
		if (result)
		{
			callback(true);
			yield break;
		}
		
		yield return StartCoroutine(CommandMoveToNearestBuildingCoroutine(messageReceivedBattleUnitListRandomlyArranged, value => result = value));
		if (result)
		{
			callback(true);
			yield break;
		}

		yield return StartCoroutine(CommandMoveRandomlyCoroutine(messageReceivedBattleUnitListRandomlyArranged, value => result = value));		
		if(result)
		{
			callback(true);
			yield break;
		}

		CommandTurnOver(messageReceivedBattleUnitListRandomlyArranged);
		callback(false);
	}

	/// <summary>
	/// Ends the turn of each given unit and removes it from both working lists. Callers that
	/// iterate over battleUnitToProcessList itself must pass a copy, because this method removes
	/// entries from that list.
	/// </summary>
	private void CommandTurnOver(List<BattleUnitController> battleUnitList)
	{
		foreach (BattleUnitController bc in battleUnitList)
		{
			bc.SetTurnOverState(true);
			battleUnitToProcessList.Remove(bc);
			captureBuildingPossibleBattleUnitList.Remove(bc);
		}
	}

	/// <summary>
	/// Asks each unit in turn to move randomly and stops at the first unit whose MoveRandom reports
	/// success. That unit becomes the one currently acting.
	/// </summary>
	private IEnumerator CommandMoveRandomlyCoroutine(List<BattleUnitController> battleUnitList, System.Action<bool> callback)
	{
		bool result = false;
		foreach (BattleUnitController battleUnitController in battleUnitList)
		{
			yield return StartCoroutine(battleUnitController.aiController.MoveRandom(true, value => result = value));
			if (result)
			{
				SetCurrentBattleUnitToProcess(battleUnitController);
				callback(true);
				yield break;
			}
		}
		callback(false);
	}

	/// <summary>
	/// Moves the first unit that has a path to a building its nation does not own toward the
	/// nearest such building, nearest meaning the fewest tiles along the path.
	/// </summary>
	private IEnumerator CommandMoveToNearestBuildingCoroutine(List<BattleUnitController> battleUnitList, System.Action<bool> callback)
	{
		List<TileController> buildingList = nationController.EnemyBuildingList(true);
		foreach (BattleUnitController battleUnitController in battleUnitList)
		{
			TileController nearestBuilding = null;
			int nearestPathCount = int.MaxValue;
			foreach (TileController building in buildingList)
			{
				// an empty path: the building cannot be reached
				int pathCount = battleUnitController.aiController.FindPathIgnoringSameNationsBattleUnit(building).Count;
				// A count of zero means no path was found. Example: path counts of 7, 0 and 4 give
				// the building with 4. The first unit in the list that has any reachable building
				// is the one that moves.
				if (pathCount > 0 && pathCount < nearestPathCount)
				{
					nearestBuilding = building;
					nearestPathCount = pathCount;
				}
			}

			if (nearestBuilding != null)
			{
				yield return StartCoroutine(battleUnitController.aiController.MoveToTargetCoroutine(nearestBuilding));
				SetCurrentBattleUnitToProcess(battleUnitController);
				callback(true);
				yield break;
			}
		}
		callback(false);
	}

	/// <summary>
	/// A headquarters in the list always wins, chosen at random if there are several. If there is
	/// none, it returns null when headQuartersOnly is set, otherwise a random entry from the list.
	/// </summary>
	private TileController GetHighestTargetBuilding(List<TileController> checkList, bool headQuartersOnly)
	{
		List<TileController> hqList = TileResourceManager.GetBuildingOfType(checkList, TileResourceManager.TileType.TileBuildingHeadQuarters);
		if (hqList.Count > 0)
		{
			return hqList.GetRandomItem();
		}

		if (headQuartersOnly)
		{
			// 본진만 찾을때 본진이 없으면 null을 리턴한다
			return null;
		}

		return checkList.GetRandomItem();
	}

	/// <summary>
	/// Handles units without the captureBuilding attribute, except aircraft. The first unit that
	/// either stays on a building owned by another nation or can move to a capturable building this
	/// turn is used.
	/// </summary>
	private IEnumerator CommandStayOnEnemyBuildingCoroutine(List<BattleUnitController> battleUnitList, System.Action<bool> callback)
	{
		foreach (BattleUnitController battleUnitController in battleUnitList)
		{
			// skip capture building battle unit which can capture the posistion. capture building battle unit shall go to capure the other building 			
			if (battleUnitController.attribute.captureBuilding)
			{
				continue;
			}

			// skip AirCraft
			if (battleUnitController.attribute.type == BattleUnitAttribute.Type.Aircraft)
			{
				continue;
			}

			TileController currentUnitTileController = battleUnitController.TileController();
			// Requires an owner, so neutral buildings do not count here. A unit that has evasion
			// tiles must leave, so it skips staying and falls through to the move check.
			if (currentUnitTileController.IsBuilding()
				&& currentUnitTileController.GetNationController() != null
				&& currentUnitTileController.GetNationController() != battleUnitController.GetNationController()
				&& battleUnitController.aiController.evasionTileList.Count == 0
				)
			{
				// 현재 빌딩점령에 이어서 빌딩 점령을 계속 함
				yield return StartCoroutine(battleUnitController.aiController.MoveToTargetCoroutine(battleUnitController.TileController()));

				SetCurrentBattleUnitToProcess(battleUnitController);
				callback(true);
				yield break;
			}

			// capture possible enemy or neutral building
			List<TileController> movePossibleEnemyBuildingList = battleUnitController.CapturePossibleBuildingListInCurrentTurn(false, false, false);
			if (movePossibleEnemyBuildingList.Count == 0)
			{
				continue;
			}

			// 점령 가능한 건물이 있으면 점령
			TileController targetController = GetHighestTargetBuilding(movePossibleEnemyBuildingList, false);
			yield return StartCoroutine(battleUnitController.aiController.MoveToTargetCoroutine(targetController));
			SetCurrentBattleUnitToProcess(battleUnitController);
			callback(true);
			yield break;
		}
		
		callback(false);
	}

	/// <summary>
	/// Scores every combination of attacker, reachable firing tile and defender that deals positive
	/// damage. It then runs the attack that comes last in the comparer's order, and that attacker
	/// becomes the unit currently acting.
	/// </summary>
	private IEnumerator CommandAttackEnemyPossibleCoroutine(List<BattleUnitController> battleUnitList, bool withEvasionTile, System.Action<bool> callback)
	{	
		SortedList<float, AIBattleUnitAttackEvaluation> sortedList = new SortedList<float, AIBattleUnitAttackEvaluation>(new XComparerFloat());

		foreach (BattleUnitController attacker in battleUnitList)
		{
			// try every possible tile after move
			List<TileController> moveSourceList = attacker.GetTileAttackPossibleAfterMoveSource(true);
			foreach (TileController moveSource in moveSourceList)
			{
				// With withEvasionTile set, firing tiles that the unit was told to clear are
				// skipped, so an attack does not leave it standing on the path it should vacate.
				if (withEvasionTile && attacker.aiController.evasionTileList.Contains(moveSource))
				{
					continue;
				}

				// try every possible attack destination
				List<BattleUnitController> defenderList = BattleUnitManager.BattleUnitListOfTiles(attacker.GetTileAttackPossibleDestination(moveSource, true));
				foreach (BattleUnitController defender in defenderList)
				{
					if (attacker.GetDamageTo(defender, moveSource) <= 0)
					{
						continue;
					}
					AIBattleUnitAttackEvaluation evaluation = new AIBattleUnitAttackEvaluation(attacker, moveSource, defender);
					sortedList.Add(evaluation.evaluation, evaluation);				
				}
			}
		}

		if (sortedList.Count == 0)
		{
			callback(false);
		}
		else
		{
			// The values are reversed, so index 0 holds the entry that comes last in
			// XComparerFloat's order of evaluation values.
			List<AIBattleUnitAttackEvaluation> evalutionList = sortedList.ValuesToList<float, AIBattleUnitAttackEvaluation>().CloneReversed<AIBattleUnitAttackEvaluation>();
			yield return StartCoroutine(evalutionList[0].attacker.aiController.AttackEnemyCoroutine(evalutionList[0]));
			SetCurrentBattleUnitToProcess(evalutionList[0].attacker);
			callback(true);
		}
	}

	// 현재 target cpature building으로 이동중인 건물 목록을 구한다
	private List<BattleUnitController> BattleUnitsWithTargetCaptureBuilding(List<BattleUnitController> battleUnitList, TileController targetCaptureBuilding)
	{
		// Collects the units whose AI currently targets the given capture building, keeping the
		// order of the input list.
		List<BattleUnitController> checkList = new List<BattleUnitController>();
		foreach (BattleUnitController unit in battleUnitList)
		{
			if (unit.aiController.targetCaptureBuilding == targetCaptureBuilding)
			{
				checkList.Add(unit);
			}
		}
		
		return checkList;
	}

	/// <summary>
	/// Each pass first closes the turn of the previous unit, then tries the commands by priority.
	/// Between steps it yields null, which spreads the work across frames. A successful step either
	/// leaves a unit acting, whose completion restarts the loop, or sets the restart flag for
	/// OnUpdate.
	/// </summary>
	private IEnumerator PrepareNextBattleUnitCoroutine()
	{
		if (battleUnitToProcess != null)
		{
			battleUnitToProcess.SetTurnOverState(true);
		}

		// With every unit processed, the turn ends without trying any command.
		if (battleUnitToProcessList.Count == 0)
		{
			yield return StartCoroutine(AIFinishedCoroutine());
			yield break;
		}

		// Cleared so that, after each step, a non-null value means that step chose a unit.
		battleUnitToProcess = null;

		bool result = false;

		// 진입로를 벗어나는 AI 명령 생성한다
		yield return StartCoroutine(CommandMoveAwayFromCapturingPathCoroutine(value => result = value));
		if (result)
		{
			// Set when one of the commands moved a unit. The camera follows that unit while the
			// loop waits for the unit's completion callback.
			if (battleUnitToProcess != null)
			{
				battleUnitToProcess.SetCameraFocus();
			}
			else
			{
				callPrepareNextBattleUnitCoroutine = true;
			}
			yield break;
		}

		yield return null;

		// 진입로를 벗어나는 AI 명령 생성한다
		if (CommandSendSignalBattleUnitToMoveAwayFromCapturingPath(true))
		{
			// The signal methods choose no unit, and earlier failed steps set none either, so this
			// always takes the restart-flag branch. The next pass then moves the marked units.
			if (battleUnitToProcess != null)
			{
				battleUnitToProcess.SetCameraFocus();
			}
			else
			{
				callPrepareNextBattleUnitCoroutine = true;
			}
			yield break;
		}

		yield return null;

		// produce 예약된 건물에 배치된 battle unit는 안전한 지역으로 도망치도록 한다
		if (CommandSendSignalBattleUnitToMoveAwayFromProduceReservedTile(battleUnitToProcessList))
		{
			// The units now carry their own tile as an evasion tile, and the next pass moves them
			// off it so production can use the tile.
			if (battleUnitToProcess != null)
			{
				battleUnitToProcess.SetCameraFocus();
			}
			else
			{
				callPrepareNextBattleUnitCoroutine = true;
			}
			yield break;
		}

		yield return null;

		// battle unit 중 건물을 점령할 수 있는 것은 점령원을 이동시킨다
		yield return StartCoroutine(CommandBattleUnitToCaptureBuildingCoroutine(value => result = value));
		if (result)
		{
			if (battleUnitToProcess != null)
			{
				battleUnitToProcess.SetCameraFocus();
			}
			else
			{
				callPrepareNextBattleUnitCoroutine = true;
			}
			yield break;
		}

		yield return null;

		// 진입로를 벗어나는 AI 명령 생성한다
		if (CommandSendSignalBattleUnitToMoveAwayFromCapturingPath(false))
		{
			if (battleUnitToProcess != null)
			{
				battleUnitToProcess.SetCameraFocus();
			}
			else
			{
				callPrepareNextBattleUnitCoroutine = true;
			}
			yield break;
		}

		yield return null;
				
		// 적군이 시야에 보이지 않고, 적군 시야에 있는 건물 중 매진으로 이동할 수 있는 거리에 있는 건물로 이동해 이동종료 한다
		yield return StartCoroutine(CommandStayOnEnemyBuildingCoroutine(battleUnitToProcessList, value => result = value));
		if (result)
		{
			if (battleUnitToProcess != null)
			{
				battleUnitToProcess.SetCameraFocus();
			}
			else
			{
				callPrepareNextBattleUnitCoroutine = true;
			}
			yield break;
		}

		yield return null;

		// 공격 가능한 대상 있으면 공격
		yield return StartCoroutine(CommandAttackEnemyPossibleCoroutine(battleUnitToProcessList, false, value => result = value));
		if(result)
		{
			if (battleUnitToProcess != null)
			{
				battleUnitToProcess.SetCameraFocus();
			}
			else
			{
				callPrepareNextBattleUnitCoroutine = true;
			}
			yield break;
		}

		yield return null;

		// 공격이 불가능하면 가까운 건물로 이동
		yield return StartCoroutine(CommandMoveToNearestBuildingCoroutine(battleUnitToProcessList, value => result = value));
		if (result)
		{
			if (battleUnitToProcess != null)
			{
				battleUnitToProcess.SetCameraFocus();
			}
			else
			{
				callPrepareNextBattleUnitCoroutine = true;
			}
			yield break;
		}

		yield return null;
				
		// No command applied to any remaining unit, so the turn ends with the rest still
		// unprocessed.
		yield return StartCoroutine(AIFinishedCoroutine());
	}

	private IEnumerator AIFinishedCoroutine()
	{
		XAccumulatedTimeManager.Log();
		// Cleared first so that OnUpdate cannot start another pass while production and
		// notification run.
		alive = false;
		// A copy is passed because CommandTurnOver removes entries from battleUnitToProcessList.
		CommandTurnOver(battleUnitToProcessList.Clone<BattleUnitController>());

		// should be operate after every battle processing
		yield return StartCoroutine(ProduceBattleUnitsCoroutine());

		// Called only after every reserved unit has had its chance to be produced.
		eventListener.IAINationControllerFinished(this);
	}

	/// <summary>
	/// Keeps the buildings that at least one enemy unit can move onto. The two flags go straight to
	/// the move finder to control whether other units block enemy movement. Duplicate entries in
	/// the input are returned only once.
	/// </summary>
	private List<TileController> BuildingsInRisk(List<TileController> buildingsToCheck, bool ignoreEnemysSameNationBattleUnit, bool ignoreEnemysEnemyNationBattleUnit)
	{
		List<BattleUnitController> enemyList = nationController.EnemyBattleUnitList();

		List<TileController> checkedBuildingList = new List<TileController>();
		foreach (TileController buildingTile in buildingsToCheck)
		{
			if (checkedBuildingList.Contains(buildingTile))
			{
				continue;
			}

			foreach (BattleUnitController battleUnitController in enemyList)
			{
				if (XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible(battleUnitController, ignoreEnemysSameNationBattleUnit, ignoreEnemysEnemyNationBattleUnit).Contains(buildingTile))
				{
					checkedBuildingList.Add(buildingTile);
					break;
				}
			}
		}
		return checkedBuildingList;
	}

	AINationProduceReserveInfo ReserveProduceBattleUnit(TileController building, float rateCapturePossibleUnit, float rateNormalUnit, int budget)
	{
		AINationProduceReserveInfo ret = null;
		List<BattleUnitAttribute> produceList = nationController.BattleUnitAttrobutesProducePossible(building.tileType, true, budget);
		// Example: with rateCapturePossibleUnit 0.5, about half the calls try a capture-capable
		// attribute. If none is affordable there, or the roll fails, a random attribute from the
		// whole produce list is reserved.
		if (UnityEngine.Random.Range(0f, 1f) <= rateCapturePossibleUnit)
		{
			List<BattleUnitAttribute> captureList = BattleUnitAttribute.CapturePossibleBattleUnitAttributeList(produceList);
			if (captureList.Count > 0)
			{			
				ret = produceReserveInfoManager.Add(building, captureList.GetRandomItem());			
			}
		}

		if (ret == null)
		{
			ret = produceReserveInfoManager.Add(building, produceList.GetRandomItem());
		}		
		return ret;
	}

	public List<TileController> BuildingsProduceCapturePossibleBattleUnits(List<TileController> checkBuildingList, int funds)
	{
		List<TileController> suitableProduceTiles = new List<TileController>();
		List<BattleUnitAttribute> captureAttributeList = nationController.CaptureBuildingPossibleBattleUnitAttributesList();
		foreach (BattleUnitAttribute attribute in captureAttributeList)
		{
			foreach (TileController tileController in checkBuildingList)
			{
				// The Contains check stops a tile that suits several capture attributes from being
				// added twice.
				if (suitableProduceTiles.Contains(tileController))
				{
					continue;
				}
				else if (attribute.ProducePossible(tileController.tileType, funds))
				{
					suitableProduceTiles.Add(tileController);
				}
			}
		}
		return suitableProduceTiles;
	}

	private List<TileController> BuildingsProduceBattleUnitPossible(List<TileController> buildingListToCheck, int funds)
	{
		List<TileController> newAvailableList = new List<TileController>();
		foreach (TileController tileController in buildingListToCheck)
		{
			// The attribute list is queried again for each tile. A tile is kept if any attribute
			// passes ProducePossible for that tile type and the given funds.
			List<BattleUnitAttribute> produceList = nationController.BattleUnitAttrobutesProducePossible();
			bool found = false;
			foreach (BattleUnitAttribute attribute in produceList)
			{
				if (attribute.ProducePossible(tileController.tileType, funds))
				{
					found = true;
					break;
				}
			}

			if (found)
			{
				newAvailableList.Add(tileController);
			}
		}

		return newAvailableList;
	}

	private void ReserveProduceBattleUnits()
	{
		// enemy attack possible tile List
		List<TileController> availableBuildingList = nationController.buildingList.Clone<TileController>();
		// buildingsInRiskOnlyEnemy comes from the full building list, while
		// buildingsInRiskBothSide is filtered from it with the other move flags. The second list
		// is therefore a subset of the first.
		List<TileController> buildingsInRiskOnlyEnemy = BuildingsInRisk(availableBuildingList, true, true);
		List<TileController> buildingsInRiskBothSide = BuildingsInRisk(buildingsInRiskOnlyEnemy, false, false);
		int funds = nationController.funds;

		TileController hq = nationController.headQuarters;
		// remove risked building
		buildingsInRiskOnlyEnemy.Remove(buildingsInRiskBothSide);
		availableBuildingList.Remove(buildingsInRiskOnlyEnemy);
		availableBuildingList.Remove(buildingsInRiskBothSide);

		// A fresh manager each turn, so earlier reservations never carry over.
		produceReserveInfoManager = new AINationProduceReserveInfoManager();
		// 1. find produce possible list
		// 2. produce unit
		while (true)
		{
			// Each pass re-filters all three lists against the remaining funds. Example: with 3000
			// funds and a reservation priced 1000, the next pass keeps only buildings where
			// ProducePossible still passes with 2000.
			availableBuildingList = BuildingsProduceBattleUnitPossible(availableBuildingList, funds);
			buildingsInRiskOnlyEnemy = BuildingsProduceBattleUnitPossible(buildingsInRiskOnlyEnemy, funds);
			buildingsInRiskBothSide = BuildingsProduceBattleUnitPossible(buildingsInRiskBothSide, funds);

			// Priority order: the headquarters first, then buildings at risk, then safe buildings.
			// Every reservation removes its building from the list it came from and subtracts its
			// price, so each pass shrinks a list and the loop ends once the lists empty or no
			// branch applies.
			if (buildingsInRiskOnlyEnemy.Contains(hq))
			{
				// 방어 병력이 있는것으로 간주
				AINationProduceReserveInfo reverveInfo = ReserveProduceBattleUnit(hq, 0.5f, 0.5f, funds) ;
				buildingsInRiskOnlyEnemy.Remove(hq);
				funds -= reverveInfo.battleUnitAttribute.price;
				continue;
			}
			else if (buildingsInRiskBothSide.Contains(hq))
			{
				// 이동 불가능 방어 병력이 있는것으로 간주
				AINationProduceReserveInfo reverveInfo = ReserveProduceBattleUnit(hq, 0.5f, 0.5f, funds);
				buildingsInRiskBothSide.Remove(hq);
				funds -= reverveInfo.battleUnitAttribute.price;
				continue;
			}
			else if (buildingsInRiskBothSide.Count > 0)
			{
				// 이동 불가능 방어 병력이 있는것으로 간주
				TileController building = buildingsInRiskBothSide.GetRandomItem();
				// For buildings at risk, capture-capable units have a 0.2 chance, so most
				// reservations there go to other units.
				AINationProduceReserveInfo reverveInfo = ReserveProduceBattleUnit(building, 0.2f, 0.8f, funds);
				buildingsInRiskBothSide.Remove(building);
				funds -= reverveInfo.battleUnitAttribute.price;
				continue;
			}
			else if (buildingsInRiskOnlyEnemy.Count > 0)
			{
				// 방어 병력이 있는것으로 간주
				TileController building = buildingsInRiskOnlyEnemy.GetRandomItem();
				AINationProduceReserveInfo reverveInfo = ReserveProduceBattleUnit(building, 0.2f, 0.8f, funds);		
				buildingsInRiskOnlyEnemy.Remove(building);
				funds -= reverveInfo.battleUnitAttribute.price;
				continue;
			}
			else if (availableBuildingList.Count > 0)
			{
				// Counts only units that already exist. Reservations made earlier in this loop are
				// not included.
				List<BattleUnitController> ownAndProduced = nationController.CaptureBuildingPossibleBattleUnitList();
				if (ownAndProduced.Count < maxTargetBuilding)
				{
					// get capture possible list first
					List<TileController> producePossibleList = BuildingsProduceCapturePossibleBattleUnits(availableBuildingList, funds);

					if (producePossibleList.Count > 0)
					{
						TileController wantedBuilding = producePossibleList.GetRandomItem();
						AINationProduceReserveInfo reverveInfo = ReserveProduceBattleUnit(wantedBuilding, 1f, 0f, funds);					
						availableBuildingList.Remove(wantedBuilding);
						funds -= reverveInfo.battleUnitAttribute.price;
						continue;
					}
				}

				// Units without the capture attribute are compared against the same target count.
				if (nationController.battleUnitList.Count - ownAndProduced.Count < maxTargetBuilding)
				{
					TileController wantedBuilding = availableBuildingList.GetRandomItem();
					AINationProduceReserveInfo reverveInfo = ReserveProduceBattleUnit(wantedBuilding, 0f, 1f, funds);					
					availableBuildingList.Remove(wantedBuilding);
					funds -= reverveInfo.battleUnitAttribute.price;
					continue;
				}
				else
				{
					// 현재 생산된 건물 + 생산 예정된 건물의 숫자가 목표 점령 건물 숫자를 넘김
					if (UnityEngine.Random.Range(0, 100) < 50)
					{
						// Once both counts reach the target, each further safe building has a 50
						// percent chance of a reservation. The first failed roll ends the loop.
						TileController wantedBuilding = availableBuildingList.GetRandomItem();
						AINationProduceReserveInfo reverveInfo = ReserveProduceBattleUnit(wantedBuilding, 0f, 1f, funds);
						availableBuildingList.Remove(wantedBuilding);
						funds -= reverveInfo.battleUnitAttribute.price;
						continue;
					}
				}
			}				

			// wait for next turn
			break;
		}
		reservedProduceBattleUnit = true;
	}

	// do every battle unit product
	private IEnumerator ProduceBattleUnitsCoroutine()
	{
		// Runs in reservation order and produces at most one unit per frame.
		foreach (AINationProduceReserveInfo reserveInfo in produceReserveInfoManager.reserveList)
		{
			// A unit still on the tile causes the reservation to be skipped for this turn.
			if (reserveInfo.building.GetBattleUnitController() == null)
			{
				nationController.ProduceBattleUnit(reserveInfo.building, reserveInfo.battleUnitAttribute, true);
				yield return null;
			}
		}
		yield break;
	}

	public void AIBattleUnitControllerFinished(AIBattleUnitController aiBattleUnitController)
	{
		// Cleared before the loop restarts so that the next chosen unit can set it again. The
		// restart happens directly, not through OnUpdate.
		waitingCallback = false;
		// 현재 battleUnit 이동에 대한 AI 요청이 끝났으니 다음 battle unit 처리 명령을 실행하도록 한다
		StartCoroutine (PrepareNextBattleUnitCoroutine());
	}

	private void ProcessBattleUnit()
	{
	}
}
