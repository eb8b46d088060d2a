/*
 * Holds the list of production reservations. Add builds and appends an entry, Reset empties the
 * list, and Exists tells whether a building already has one.
 */
using UnityEngine;
using System.Collections.Generic;

public class AINationProduceReserveInfoManager {
	public List<AINationProduceReserveInfo> reserveList { get; private set; }

	public AINationProduceReserveInfoManager () {
		reserveList = new List<AINationProduceReserveInfo> ();
	}

	public void Reset () {
		reserveList.Clear ();
	}

	public AINationProduceReserveInfo Add (TileController building, BattleUnitAttribute battleUnitAttribute) {
		AINationProduceReserveInfo result = new AINationProduceReserveInfo ();
		result.building = building;
		result.battleUnitAttribute = battleUnitAttribute;
		reserveList.Add (result);
		return result;
	}

	/// <summary>
	/// Compares buildings by reference in insertion order and returns true at the first match; an
	/// empty list gives false.
	/// </summary>
	public bool Exists (TileController checkBuilding) {
		foreach (AINationProduceReserveInfo element in reserveList) {
			if (element.building == checkBuilding)
				return true;
		}
		return false;
	}

}
