/*
 * Finds a route for one unit to a destination tile with A*, either spread over frames by
 * XAStarCoroutine or at once by XAStar. SetSearch stores the unit, its start tile and the two
 * ignore flags in fields that MovePossible, HeuristicValue and Cost read. Those settings therefore
 * belong to whichever search started last. The movement rules match the reachable-tile finder, and
 * each step costs the terrain mobility cost of the tile entered.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* path search. The asynchronous FindPath gives its result through the IBattleUnitPathFinder
/// delegate; the synchronous one returns it.
/// </summary>
public class BattleUnitPathFinder : XSingleton<BattleUnitPathFinder>, IXAStar, IXAStarCoroutine{

	private BattleUnitController battleUnitController;

	private TileController beginTile;
	private bool ignoreSameNationBattleUnit;
	private bool ignoreEnemyNationBattleUnit;

	/// <summary>
	/// Receives the result of the asynchronous search; each asynchronous FindPath replaces it.
	/// </summary>
	private IBattleUnitPathFinder delegator;

	/// <summary>
	/// Required by IXAStarCoroutine; a path search has nothing to do here.
	/// </summary>
	public void FindNodeListMovePossibleFinished (List<IXAStarNode> nodeList)
	{
	}
	/// <summary>
	/// Called when the asynchronous search ends. A null path means there is no route and is
	/// reported as FindPathFailed; otherwise the tile list goes to the delegator.
	/// </summary>
	public void FindPathFinished (XAStarPath path)
	{
		if (path == null) {
			this.delegator.FindPathFailed ();
		} else {
			List<TileController> pathList = path.GetPathList<TileController> ();
			this.delegator.FindPathFinished (pathList);
		}
	}


	public void FindPath(
		IBattleUnitPathFinder delegator,
		BattleUnitController battleUnitController,
		TileController tileDestination,
		bool ignoreSameNationBattleUnit,
		bool ignoreEnemyNationBattleUnit
	){
		// Starting another search before this one finishes replaces the delegator and the rules
		// this search reads.
		this.delegator = delegator;
		SetSearch (battleUnitController, ignoreSameNationBattleUnit, ignoreEnemyNationBattleUnit);
		XSingletonMonoObject<XAStarCoroutine>.Instance.FindPath (
			this,
			MapController.Current.GetTile(battleUnitController.tilePosition),
			tileDestination,
			0.1f
		);
	}

	/// <summary>
	/// Synchronous search with the same rules: the tiles from the unit's tile to the destination,
	/// both included, or an empty list when there is no path.
	/// </summary>
	public List<TileController> FindPath(
		BattleUnitController battleUnitController,
		TileController tileDestination,
		bool ignoreSameNationBattleUnit,
		bool ignoreEnemyNationBattleUnit
	){
		// Overwrites the shared fields, so the rules in force are the ones passed to this call.
		SetSearch (battleUnitController, ignoreSameNationBattleUnit, ignoreEnemyNationBattleUnit);
		XAStarPath path = XSingletonMonoObject<XAStar>.Instance.FindPath (this, this.beginTile, tileDestination);
		if (path == null) {
			return new List<TileController> ();
		}
		return path.GetPathList<TileController> ();
	}

	private void SetSearch(BattleUnitController battleUnitController, bool ignoreSameNationBattleUnit, bool ignoreEnemyNationBattleUnit){
		this.battleUnitController = battleUnitController;
		this.beginTile = battleUnitController.TileController ();
		this.ignoreSameNationBattleUnit = ignoreSameNationBattleUnit;
		this.ignoreEnemyNationBattleUnit = ignoreEnemyNationBattleUnit;
	}

	public bool MovePossible (IXAStarNode nodeFrom, IXAStarNode nodeTo)
	{
		TileController tileTo = (TileController)nodeTo;
		// A negative terrain cost makes the tile impassable, the same rule as in the
		// reachable-tile finder.
		if(this.battleUnitController.attribute.consumeMobility.GetValue(BattleFieldTile.BattleFieldTileType(tileTo)) < 0){
			return false;
		}
		TileController tileFrom = (TileController)nodeFrom;
		BattleUnitController battleUnitControllerOfNodeTo = tileTo.GetBattleUnitController ();
		if( battleUnitControllerOfNodeTo != null ){
			if(
				( !ignoreSameNationBattleUnit && battleUnitControllerOfNodeTo.nationIdentifier == this.battleUnitController.nationIdentifier) ||
				( !ignoreEnemyNationBattleUnit && battleUnitControllerOfNodeTo.nationIdentifier != this.battleUnitController.nationIdentifier )
			){
				return false;
			}
		}
		// When enemies are not ignored, a tile where LinkedEnemyNationsBattleUnitExists is true
		// can be entered but not left, unless it is the start tile.
		if(!ignoreEnemyNationBattleUnit){
			if(tileFrom != this.beginTile && tileFrom.LinkedEnemyNationsBattleUnitExists(this.battleUnitController.nationIdentifier)){
				return false;
			}
		}
		return true;
	}
	public float HeuristicValue (IXAStarNode nodeFrom, IXAStarNode nodeTo)
	{
		TileController tileFrom = (TileController)nodeFrom;
		TileController tileTo = (TileController)nodeTo;
		// Uses Manhattan distance on tile coordinates: from (2,3) to (5,1) it gives 3 + 2 = 5.
		double d = System.Math.Abs (tileTo.tilePosition.x - tileFrom.tilePosition.x) + System.Math.Abs (tileTo.tilePosition.y - tileFrom.tilePosition.y);
		return (float)d;
	}
	public float Cost (IXAStarNode nodeFrom, IXAStarNode nodeTo)
	{
		TileController tileTo = (TileController)nodeTo;
		// A step costs the mobility cost of the terrain of the tile being entered.
		return this.battleUnitController.attribute.consumeMobility.GetValue(BattleFieldTile.BattleFieldTileType(tileTo));
	}
}
