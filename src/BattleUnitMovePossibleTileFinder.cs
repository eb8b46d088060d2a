/*
 * Finds every tile a unit can reach by running XAStar's reachable-node search from the unit's
 * tile, with its mobility as the budget. The search calls back into MovePossible and Cost, and the
 * heuristic is zero because there is no target tile. The unit and the two ignore flags are kept in
 * fields for those callbacks, so they apply only to the current call.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleUnitMovePossibleTileFinder : XSingleton<BattleUnitMovePossibleTileFinder>, IXAStar{

	private BattleUnitController battleUnitController;

	private TileController beginTile;
	private bool ignoreSameNationBattleUnit;
	private bool ignoreEnemyNationBattleUnit;

	public List<TileController> FindTileMovePossible(
		BattleUnitController battleUnitController,
		bool ignoreSameNationBattleUnit,
		bool ignoreEnemyNationBattleUnit
	){
		this.battleUnitController = battleUnitController;
		this.beginTile = battleUnitController.TileController ();
		this.ignoreSameNationBattleUnit = ignoreSameNationBattleUnit;
		this.ignoreEnemyNationBattleUnit = ignoreEnemyNationBattleUnit;
		return XSingletonMonoObject<XAStar>.Instance.FindNodeListMovePossible<TileController> (
			this,
			MapController.Current.GetTile(battleUnitController.tilePosition),
			battleUnitController.attribute.mobility);
	}

	public bool MovePossible (IXAStarNode nodeFrom, IXAStarNode nodeTo)
	{
		TileController tileTo = (TileController)nodeTo;
		// A negative mobility cost for the terrain being entered marks that tile impassable.
		if(this.battleUnitController.attribute.consumeMobility.GetValue(BattleFieldTile.BattleFieldTileType(tileTo)) < 0){
			return false;
		}
		TileController tileFrom = (TileController)nodeFrom;
		BattleUnitController battleUnitControllerOfNodeTo = tileTo.GetBattleUnitController ();
		// An occupied tile blocks the step unless the flag for that unit's side, own nation or
		// enemy, says to ignore it.
		if( battleUnitControllerOfNodeTo != null ){
			if(
				( !ignoreSameNationBattleUnit && battleUnitControllerOfNodeTo.nationIdentifier == this.battleUnitController.nationIdentifier) ||
				( !ignoreEnemyNationBattleUnit && battleUnitControllerOfNodeTo.nationIdentifier != this.battleUnitController.nationIdentifier )
			){
				return false;
			}
		}
		// When enemies are not ignored, the unit may enter a tile where
		// LinkedEnemyNationsBattleUnitExists is true but may not step out of it, except from the
		// tile it started on.
		if(!ignoreEnemyNationBattleUnit){
			if(tileFrom != this.beginTile && tileFrom.LinkedEnemyNationsBattleUnitExists(this.battleUnitController.nationIdentifier)){
				return false;
			}
		}
		return true;
	}
	public float HeuristicValue (IXAStarNode nodeFrom, IXAStarNode nodeTo)
	{
		return 0;
	}
	public float Cost (IXAStarNode nodeFrom, IXAStarNode nodeTo)
	{
		TileController tileTo = (TileController)nodeTo;
		// A step costs the mobility cost of the terrain of the tile being entered.
		return this.battleUnitController.attribute.consumeMobility.GetValue(BattleFieldTile.BattleFieldTileType(tileTo));
	}
}
