/*
 * Holds the serialized per-unit combat data and the damage formula. Small helper classes map an
 * enum or a tile to one int or bool field: which buildings can produce the unit, attack value per
 * target unit type, and mobility cost, defense bonus and attack bonus per terrain type.
 * BattleUnitAttribute combines them. GetDamage subtracts a defense point from an attack point,
 * each scaled by unit count, and divides by five, while ProducePossible checks building type and
 * funds.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class BattleUnitAttributePlant {
	public bool headQuarters;
	public bool city;
	public bool factory;
	public bool airport;

	/// <summary>
	/// Non-building types return false at once; building types go through GetBuildingTileType
	/// before matching the four producing kinds, and anything that maps elsewhere returns false.
	/// </summary>
	public bool ProducePossible (TileResourceManager.TileType buildingType) {
		if (!TileResourceManager.IsBuilding (buildingType))
			return false;

		buildingType = (TileResourceManager.TileType) TileResourceManager.GetBuildingTileType (buildingType);
		switch (buildingType) {
		case TileResourceManager.TileType.TileBuildingHeadQuarters :
			return headQuarters;
		case TileResourceManager.TileType.TileBuildingCity :
			return city;
		case TileResourceManager.TileType.TileBuildingFactory :
			return factory;
		case TileResourceManager.TileType.TileBuildingAirport :
			return airport;
		default :
			return false;
		}
	}

	/// <summary>
	/// Unlike ProducePossible, an unknown plant value is logged as an error before returning false.
	/// </summary>
	public bool GetValue (BattleFieldTile.PlantType plantType) {
		switch (plantType) {
		case BattleFieldTile.PlantType.HeadQuarters :
			return headQuarters;
		case BattleFieldTile.PlantType.City :
			return city;
		case BattleFieldTile.PlantType.Factory :
			return factory;
		case BattleFieldTile.PlantType.Airport :
			return airport;
		default :
			Debug.LogError ("BattleUnitAttributePlant.GetValue(), out of boundary");
			return false;
		}
	}

}

[System.Serializable]
public class BattleUnitAttributeAttack {
	public int Infantry;
	public int ArmoredVehicle;
	public int Tank;
	public int AntiAircraftArtillery;
	public int Artillery;
	public int Aircraft;

	/// <summary>
	/// Type.Max or any value outside the six unit types logs an error and returns 0.
	/// </summary>
	public int GetValue (BattleUnitAttribute.Type unitType) {
		switch (unitType) {
		case BattleUnitAttribute.Type.Infantry :
			return Infantry;
		case BattleUnitAttribute.Type.ArmoredVehicle :
			return ArmoredVehicle;
		case BattleUnitAttribute.Type.Tank :
			return Tank;
		case BattleUnitAttribute.Type.AntiAircraftArtillery :
			return AntiAircraftArtillery;
		case BattleUnitAttribute.Type.Artillery :
			return Artillery;
		case BattleUnitAttribute.Type.Aircraft :
			return Aircraft;
		default :
			Debug.LogError ("BattleUnitAttributeAttack.GetValue(), out of boundary");
			return 0;
		}
	}

}

[System.Serializable]
public class BattleUnitAttributeConsumeMobility {
	public int Building;
	public int Road;
	public int Water;
	public int Swamp;
	public int Desert;
	public int Wasteland;
	public int Plain;
	public int Grass;
	public int Forest;
	public int Hill;
	public int Mountain;

	/// <summary>
	/// Classifies the tile into a battlefield terrain type and looks up that terrain's field.
	/// </summary>
	public int GetValue (TileController tileController) {
		return GetValue (BattleFieldTile.BattleFieldTileType (tileController));
	}

	public int GetValue (BattleFieldTile.Type type) {
		switch (type) {
		case BattleFieldTile.Type.Building :
			return Building;
		case BattleFieldTile.Type.Road :
			return Road;
		case BattleFieldTile.Type.Water :
			return Water;
		case BattleFieldTile.Type.Swamp :
			return Swamp;
		case BattleFieldTile.Type.Desert :
			return Desert;
		case BattleFieldTile.Type.Wasteland :
			return Wasteland;
		case BattleFieldTile.Type.Plain :
			return Plain;
		case BattleFieldTile.Type.Grass :
			return Grass;
		case BattleFieldTile.Type.Forest :
			return Forest;
		case BattleFieldTile.Type.Hill :
			return Hill;
		case BattleFieldTile.Type.Mountain :
			return Mountain;
		default :
			LogError ();
			return 0;
		}
	}

	/// <summary>
	/// Virtual so the defense and attack bonus subclasses, which reuse these eleven terrain fields
	/// and the lookup unchanged, can log their own message for an unknown terrain.
	/// </summary>
	protected virtual void LogError () {
		Debug.LogError ("BattleUnitAttributeConsumeMobility.GetValue(), out of boundary");
	}

}

[System.Serializable]
public class BattleUnitAttributeAdditionalDefense : BattleUnitAttributeConsumeMobility {
	protected override void LogError () {
		Debug.LogError ("BattleUnitAttributeAdditionalDefense.GetValue(), out of boundary");
	}
}

[System.Serializable]
public class BattleUnitAttributeAdditionalAttack : BattleUnitAttributeConsumeMobility {
	protected override void LogError () {
		Debug.LogError ("BattleUnitAttributeAdditionalAttack.GetValue(), out of boundary");
	}
}

[System.Serializable]
public class BattleUnitAttribute : MonoBehaviour {
	public int identifier;
	public string unitName;
	public Type type;
	public BattleUnitResourceManager.UnitGraphicIdentifier graphicIdentifier;
	public int maxUnitAmount;
	public int price;
	public BattleUnitAttributePlant buildPlant;
	public int mobility;
	public int defense;
	public int attackRange;
	public bool captureBuilding;
	public BattleUnitAttributeAttack attack;
	public BattleUnitAttributeConsumeMobility consumeMobility;
	public BattleUnitAttributeAdditionalDefense additionalDefense;
	public BattleUnitAttributeAdditionalDefense additionalAttack;

	/// <summary>
	/// Max equals the number of real plant kinds.
	/// </summary>
	public enum Plant {
		HeadQuarters = 0,
		City = 1,
		Factory = 2,
		AirPort = 3,
		Max = 4,
	}

	/// <summary>
	/// Max equals the number of unit types; passing it to a GetValue lookup hits the default
	/// branch.
	/// </summary>
	public enum Type {
		Infantry = 0,
		ArmoredVehicle = 1,
		Tank = 2,
		AntiAircraftArtillery = 3,
		Artillery = 4, 
		Aircraft = 5,
		Max = 6,
	}

	/// <summary>
	/// Depends only on building type; price is checked by the overload below.
	/// </summary>
	public bool ProducePossible (TileResourceManager.TileType buildingType) {
		return buildPlant.ProducePossible (buildingType);
	}

	/// <summary>
	/// Funds equal to the price are enough: price 1000 with funds 1000 returns true if the building
	/// can produce the unit.
	/// </summary>
	public bool ProducePossible (TileResourceManager.TileType buildingType, int funds) {
		if (funds >= price && ProducePossible (buildingType))
			return true;

		return false;
	}

	/// <summary>
	/// Reads the attacker's value against the defender's unit type and the terrain bonus of the
	/// attacker's tile, then scales the result by the attacker's unit count.
	/// </summary>
	private int GetAttackPoint (BattleUnitAttribute attacker, int attackerUnitAmount, TileController attackerTileController, BattleUnitAttribute defender) {
		int attackerAttackPoint = attacker.attack.GetValue (defender.type);
		// The multiplier uses the attacker's mobility, and the integer product is halved with
		// integer division before conversion to double. Example: attack 6, mobility 5, terrain
		// bonus 2 gives 6*10/2 + (6+2-10) + 1 = 29.
		double attackPoint = attackerAttackPoint * (attacker.mobility + 5) / 2 + (attackerAttackPoint + attacker.additionalAttack.GetValue (attackerTileController) - 10) + 1;

		// Unit count scales linearly: 20 units gives 20*0.03+0.7 = 1.3, so an attack point of 29
		// becomes (int)37.7 = 37.
		double unitRatioPoint = attackerUnitAmount * 0.03f + 0.7f;
		return (int) (attackPoint * unitRatioPoint);
	}

	private int GetDefensePoint (BattleUnitAttribute defender, int defenderUnitAmount, TileController defenderTileController) {
		// Base defense plus terrain bonus minus 9 can go below zero: defense 3 and bonus 2 give
		// -4, and with 20 units -4*1.3 = -5.2 truncates toward zero to -5.
		double defensePoint = defender.defense + defender.additionalDefense.GetValue (defenderTileController) - 10 + 1;
		double unitRatioPoint = defenderUnitAmount * 0.03f + 0.7f;
		return (int) (defensePoint * unitRatioPoint);
	}

	/// <summary>
	/// Uses only its parameters, not this instance's fields, so any attribute object can evaluate
	/// any pair of units.
	/// </summary>
	public int GetDamage (BattleUnitAttribute attacker, int attackerUnitAmount, TileController attackerTileController, BattleUnitAttribute defender, int defenderUnitAmount, TileController defenderTileController) {
		int attackPoint = GetAttackPoint (attacker, attackerUnitAmount, attackerTileController, defender);
		int defensePoint = GetDefensePoint (defender, defenderUnitAmount, defenderTileController);

		// Continuing the examples, (37 - (-5)) / 5 = 8 with integer division, so a negative
		// defense point raises damage.
		int damage = (attackPoint - defensePoint) / 5;

		// Differences of -5 or less would give negative damage; they are clamped to 0.
		if (damage < 0)
			damage = 0;

		return damage;
	}

	/// <summary>
	/// Returns a new list in input order; the input list is left as is, and an empty input gives an
	/// empty result.
	/// </summary>
	public static List<BattleUnitAttribute> CapturePossibleBattleUnitAttributeList (List<BattleUnitAttribute> checkList) { // 占拠가 가능한 BattleUnit.
		List<BattleUnitAttribute> result = new List<BattleUnitAttribute> ();

		foreach (BattleUnitAttribute battleUnitAttribute in checkList) {
			if (battleUnitAttribute.captureBuilding) {
				result.Add (battleUnitAttribute);
			}
		}
		return result;
	}

	public override string ToString () {
		return string.Format ("[BattleUnitAttribute] : {0}, cost : {1}, capture : {2}", unitName, price, captureBuilding);
	}

}
