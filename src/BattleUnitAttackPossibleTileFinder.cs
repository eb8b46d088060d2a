/*
 * Finds the tiles a unit can attack by running the shared A* node-list search as a plain range
 * expansion. Every step is allowed, costs 1 and has no heuristic, so tiles within attackRange
 * steps come back whatever their terrain or occupants.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitAttackPossibleTileFinder : XSingleton<BattleUnitAttackPossibleTileFinder>, IXAStar {
	private BattleUnitController battleUnitController;
	private TileController beginTile;

	/// <summary>
	/// The fields are overwritten on each call, so calls through this singleton must not overlap.
	/// </summary>
	public List<TileController> FindTileAttackPossible (BattleUnitController battleUnitController) {
		this.battleUnitController = battleUnitController;
		beginTile = battleUnitController.TileController ();
		return XSingletonMonoObject<XAStar>.Instance.FindNodeListMovePossible<TileController> (this, MapController.Current.GetTile (battleUnitController.tilePosition), battleUnitController.attribute.attackRange);
	}

	/// <summary>
	/// Measures range from the given tile instead of the unit's own, which lets callers test
	/// attacks from tiles the unit could move to.
	/// </summary>
	public List<TileController> FindTileAttackPossible (BattleUnitController battleUnitController, TileController battleUnitTile) {
		this.battleUnitController = battleUnitController;
		beginTile = battleUnitTile;
		return XSingletonMonoObject<XAStar>.Instance.FindNodeListMovePossible<TileController> (this, battleUnitTile, battleUnitController.attribute.attackRange);
	}

	public bool MovePossible (IXAStarNode nodeFrom, IXAStarNode nodeTo) {
		return true;
	}

	public float HeuristicValue (IXAStarNode nodeFrom, IXAStarNode nodeTo) {
		return 0;
	}

	public float Cost (IXAStarNode nodeFrom, IXAStarNode nodeTo) {
		return 1;
	}

}
