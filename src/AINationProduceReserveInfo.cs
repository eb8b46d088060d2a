/*
 * Pairs a building tile with a unit attribute as one reserved production entry, with a readable
 * ToString for logging.
 */
using UnityEngine;

public class AINationProduceReserveInfo {
	public TileController building;
	public BattleUnitAttribute battleUnitAttribute;

	public AINationProduceReserveInfo () {
	}

	public override string ToString () {
		return string.Format ("Reserve info : {0} <{1}> unit : {2}", building.ToString (), building.tileType, battleUnitAttribute.ToString ());
	}

}
