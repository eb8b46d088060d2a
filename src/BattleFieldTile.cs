/*
 * Classifies map tiles into the coarse terrain categories the battle rules work with. The static
 * mapping reads a TileController's tileType and folds each listed visual variant of a tile into
 * one Type value, so callers can compare terrain without knowing the sprite variants. These
 * variants include colored and uncolored buildings, water with rocks or land edges, and the road
 * shapes. Both enums end in Max, and the mapping also returns Max as its out-of-range result.
 */
using UnityEngine;

public class BattleFieldTile
{
    public enum Type
    {
        Building,
        Road,
        Water,
        Swamp,
        Desert,
        Wasteland,
        Plain,
        Grass,
        Forest,
        Hill,
        Mountain,

        /// <summary>
        /// Max comes after every real terrain. It is the value BattleFieldTileType returns for a
        /// tile type it has no case for, so anything compared against it means an unknown tile.
        /// </summary>
        Max
    }

    public enum PlantType
    {
        HeadQuarters,
        City,
        Factory,
        Airport,

        Max
    }

    public BattleFieldTile()
    {

    }

    /// <summary>
    /// Pure lookup with no side effect other than the error log. Every building kind, headquarters,
    /// city, factory or airport, in any of its color variants, maps to Building, so the plant kind
    /// and the owner have to be read from the tile some other way.
    /// </summary>
    public static Type BattleFieldTileType(TileController tileController)
    {
        switch (tileController.tileType) {
            case TileResourceManager.TileType.TileBuildingAirport:
            case TileResourceManager.TileType.TileBuildingAirportColor00:
            case TileResourceManager.TileType.TileBuildingAirportColor01:
            case TileResourceManager.TileType.TileBuildingAirportColor02:
            case TileResourceManager.TileType.TileBuildingAirportColor03:
            case TileResourceManager.TileType.TileBuildingCity:
            case TileResourceManager.TileType.TileBuildingCityColor00:
            case TileResourceManager.TileType.TileBuildingCityColor01:
            case TileResourceManager.TileType.TileBuildingCityColor02:
            case TileResourceManager.TileType.TileBuildingCityColor03:
            case TileResourceManager.TileType.TileBuildingFactory:
            case TileResourceManager.TileType.TileBuildingFactoryColor00:
            case TileResourceManager.TileType.TileBuildingFactoryColor01:
            case TileResourceManager.TileType.TileBuildingFactoryColor02:
            case TileResourceManager.TileType.TileBuildingFactoryColor03:
            case TileResourceManager.TileType.TileBuildingHeadQuarters:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor00:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor01:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor02:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor03:
                return BattleFieldTile.Type.Building;
            // Plain terrain types map one to one onto the enum value of the same name.
            case TileResourceManager.TileType.TileDesert:
                return BattleFieldTile.Type.Desert;
            case TileResourceManager.TileType.TileForest:
                return BattleFieldTile.Type.Forest;
            case TileResourceManager.TileType.TileGrass:
                return BattleFieldTile.Type.Grass;
            case TileResourceManager.TileType.TileHill:
                return BattleFieldTile.Type.Hill;
            case TileResourceManager.TileType.TileMountain:
                return BattleFieldTile.Type.Mountain;
            case TileResourceManager.TileType.TilePlain:
                return BattleFieldTile.Type.Plain;
            case TileResourceManager.TileType.TileSwamp:
                return BattleFieldTile.Type.Swamp;
            case TileResourceManager.TileType.TileWasteland:
                return BattleFieldTile.Type.Wasteland;
            // Every water variant, whether open, with rocks or edged with land, counts as plain
            // Water.
            case TileResourceManager.TileType.TileWater:
            case TileResourceManager.TileType.TileWaterRock0:
            case TileResourceManager.TileType.TileWaterRock1:
            case TileResourceManager.TileType.TileWaterRock2:
            case TileResourceManager.TileType.TileWaterRock3:
            case TileResourceManager.TileType.TileWaterWithLandEachside:
            case TileResourceManager.TileType.TileWaterWithLandLeftTop:
            case TileResourceManager.TileType.TileWaterWithLandRightTop:
                return BattleFieldTile.Type.Water;
            // All road shapes, crossings and bends included, collapse to Road.
            case TileResourceManager.TileType.TileRoadCross:
            case TileResourceManager.TileType.TileRoadFromLeftBottom:
            case TileResourceManager.TileType.TileRoadFromLeftTop:
            case TileResourceManager.TileType.TileRoadHorizontal:
            case TileResourceManager.TileType.TileRoadFromLeftTopToLeftBottom:
            case TileResourceManager.TileType.TileRoadFromRightTopToRightBottom:
                return BattleFieldTile.Type.Road;
        }

        // Reached for any tile type without a case above. The error is logged and Max is returned
        // instead of throwing.
        Debug.LogError("BattleFieldTileType, out of boundary");
        return Type.Max;
    }
}
