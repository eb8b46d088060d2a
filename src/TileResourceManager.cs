/*
 * Defines the tile type enum, whose integer values index tileSpriteArray and are saved as ints in
 * tile data. It also provides static checks for road, building, water and headquarters types. Each
 * building occupies a block of five values: a neutral base followed by four colour variants. A
 * coloured type is therefore base + colour + 1, and a colour is type − Color00. The list helpers
 * at the end filter tiles by these checks, and Current is set in OnAwake so tiles can reach the
 * sprite array.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;

public class TileResourceManager : XMonoObject {

    public static TileResourceManager Current; 

	public GameObject tilePrefab;

    /// <summary>
    /// Sprite Sheet Notes
    /// Building Atlas:
    ///    airport, 5, Atlas position: (0, 0)
    ///    city, 5, Atlas position: (5, 0)
    ///    factory, 5, Atlas position: (10, 0)
    ///    headquaters, 5, Atlas position: (15, 0)
    ///
    /// Terrain Atlas:
    ///    desert
    ///    forest
    ///    grass
    ///    hill
    ///    mountain
    ///    plain
    ///    road cross
    ///    road from left bottom
    ///    road from left top
    ///    road horizontal
    ///    swamp
    ///    wasteland
    ///    water
    ///    water rock x4
    ///    water with land x3
    /// </summary>
	public Sprite[] tileSpriteArray;

    /// <summary>
    /// Values run from 0, with buildings in blocks of five. Inserting or reordering entries shifts
    /// the building arithmetic, the sprite indices and the meaning of saved tile types.
    /// </summary>
    public enum TileType
    {
        TileBuildingAirport,

        TileBuildingAirportColor00,
        TileBuildingAirportColor01,
        TileBuildingAirportColor02,
        TileBuildingAirportColor03,

        TileBuildingCity,

        TileBuildingCityColor00,
        TileBuildingCityColor01,
        TileBuildingCityColor02,
        TileBuildingCityColor03,

        TileBuildingFactory,

        TileBuildingFactoryColor00,
        TileBuildingFactoryColor01,
        TileBuildingFactoryColor02,
        TileBuildingFactoryColor03,

        TileBuildingHeadQuarters,

        TileBuildingHeadQuartersColor00,
        TileBuildingHeadQuartersColor01,
        TileBuildingHeadQuartersColor02,
        TileBuildingHeadQuartersColor03,

	    TileDesert,
        TileForest,
        TileGrass,
        TileHill,
        TileMountain,
        TilePlain,

        TileRoadCross,
        TileRoadFromLeftBottom,
        TileRoadFromLeftTop,
        TileRoadHorizontal,
        TileSwamp,
        TileWasteland,

        TileWater,
        TileWaterRock0,
        TileWaterRock1,
        TileWaterRock2,
        TileWaterRock3,
        TileWaterWithLandEachside,
        TileWaterWithLandLeftTop,
        TileWaterWithLandRightTop,


        TileRoadFromLeftTopToLeftBottom,
        TileRoadFromRightTopToRightBottom,

        Max
    };

    protected override void OnAwake() {
        base.OnAwake();
        Current = this;
    }


    /// <summary>
    /// The two later road types near the end of the enum are included as well as the four in the
    /// main road group.
    /// </summary>
    public static bool IsRoad(TileType tileType)
    {
        switch (tileType)
        {
            case TileType.TileRoadCross:
            case TileType.TileRoadFromLeftBottom:
            case TileType.TileRoadFromLeftTop:
            case TileType.TileRoadHorizontal:
            case TileType.TileRoadFromRightTopToRightBottom:
            case TileType.TileRoadFromLeftTopToLeftBottom:
                return true;
            default:
                return false;
        }
    }

    public static bool IsBuilding(TileController tileController) {
        return IsBuilding(tileController.tileType);
    }

    public static bool IsBuilding(TileType tileType) {
        switch (tileType) {
            case TileType.TileBuildingAirport:
            case TileType.TileBuildingAirportColor00:
            case TileType.TileBuildingAirportColor01:
            case TileType.TileBuildingAirportColor02:
            case TileType.TileBuildingAirportColor03:
            case TileType.TileBuildingCity:
            case TileType.TileBuildingCityColor00:
            case TileType.TileBuildingCityColor01:
            case TileType.TileBuildingCityColor02:
            case TileType.TileBuildingCityColor03:
            case TileType.TileBuildingFactory:
            case TileType.TileBuildingFactoryColor00:
            case TileType.TileBuildingFactoryColor01:
            case TileType.TileBuildingFactoryColor02:
            case TileType.TileBuildingFactoryColor03:
            case TileType.TileBuildingHeadQuarters:
            case TileType.TileBuildingHeadQuartersColor00:
            case TileType.TileBuildingHeadQuartersColor01:
            case TileType.TileBuildingHeadQuartersColor02:
            case TileType.TileBuildingHeadQuartersColor03:
                return true;
            default:
                return false;
        }
    }

	/// <summary>
	/// Used together with the road flag in TileController.IsRoadConnectable.
	/// </summary>
	public static bool IsRoadConnectable(TileType tileType)
    {
        return IsRoad(tileType) || IsBuilding(tileType);
    }

    public static bool IsWater(TileType tileType) {
        // The three water-with-land types are not counted as water, but TileController only uses
        // them as sprites and keeps a water tileType.
        switch (tileType) {
            case TileType.TileWater:
            case TileType.TileWaterRock0:
            case TileType.TileWaterRock1:
            case TileType.TileWaterRock2:
            case TileType.TileWaterRock3:
                return true;
            default:
                return false;
        }
    }

    public static bool IsHeadQuarters( TileController tileController, bool includeNeurtalBuilding) {
        return IsHeadQuarters( tileController.tileType, includeNeurtalBuilding);
    }

    public static bool IsHeadQuarters(TileType tileType, bool includeNeurtalBuilding) {
        switch (tileType) {
            case TileType.TileBuildingHeadQuarters:
                // A neutral headquarters counts only when the caller asks for it; coloured ones
                // always count.
                if (includeNeurtalBuilding) { return true;}
                break;
            case TileType.TileBuildingHeadQuartersColor00:
            case TileType.TileBuildingHeadQuartersColor01:
            case TileType.TileBuildingHeadQuartersColor02:
            case TileType.TileBuildingHeadQuartersColor03:
                return true;
        }

        return false;
    }

    public static TileType GetBuildingTileType(TileType tileType, int colorIndex) {
        // Works for base or coloured input because it first reduces to the base. For example, a
        // factory (base 10) with colour 3 gives 10 + 3 + 1 = 14, which is
        // TileBuildingFactoryColor03.
        return (TileType)(GetBuildingTileType(tileType) + colorIndex + 1);
    }

    public static int GetBuildingSpriteIndex(TileController tileController, int nationColorIdentifier) {
        int buildingType = GetBuildingTileType(tileController);
        // Adding 1 skips the neutral base, so colour 0 lands on Color00.
        int colorIndex = nationColorIdentifier + 1;
        return buildingType + colorIndex;
    }

    public static int GetBuildingSpriteIndex(TileController tileController) {
        int buildingType = GetBuildingTileType(tileController);

        // The tile must belong to a nation, since its colorIdentifier is read directly.
        NationController nc = tileController.GetNationController();

        int colorIndex = nc.colorIdentifier + 1;
        return buildingType + colorIndex;
    }

    public static int GetBuildingColorIndex(TileController tileController) {
        return GetBuildingColorIndex(tileController.tileType);
    }

    public static int GetBuildingTileType(TileController tileController) {
        return GetBuildingTileType(tileController.tileType);
    }

    /// <summary>
    /// Reduces any variant in a block to that block's base value; non-building types return -1.
    /// </summary>
    public static int GetBuildingTileType(TileType tileType) {
        
        switch (tileType) {
            case TileType.TileBuildingHeadQuarters:
            case TileType.TileBuildingHeadQuartersColor00:
            case TileType.TileBuildingHeadQuartersColor01:
            case TileType.TileBuildingHeadQuartersColor02:
            case TileType.TileBuildingHeadQuartersColor03:
                return (int)TileType.TileBuildingHeadQuarters;
            case TileType.TileBuildingAirport:
            case TileType.TileBuildingAirportColor00:
            case TileType.TileBuildingAirportColor01:
            case TileType.TileBuildingAirportColor02:
            case TileType.TileBuildingAirportColor03:
                return (int)TileType.TileBuildingAirport;
            case TileType.TileBuildingCity:
            case TileType.TileBuildingCityColor00:
            case TileType.TileBuildingCityColor01:
            case TileType.TileBuildingCityColor02:
            case TileType.TileBuildingCityColor03:
                return (int)TileType.TileBuildingCity;
            case TileType.TileBuildingFactory:
            case TileType.TileBuildingFactoryColor00:
            case TileType.TileBuildingFactoryColor01:
            case TileType.TileBuildingFactoryColor02:
            case TileType.TileBuildingFactoryColor03:
                return (int)TileType.TileBuildingFactory;
            default:
                return -1;
        }
    }

    public static int GetBuildingColorIndex(TileType tileType) {
        // Subtracts the block's Color00 value. For example, TileBuildingHeadQuartersColor02 (18)
        // minus Color00 (16) gives 2. Neutral bases and non-buildings return -1.
        switch (tileType) {
            case TileType.TileBuildingHeadQuartersColor00:
            case TileType.TileBuildingHeadQuartersColor01:
            case TileType.TileBuildingHeadQuartersColor02:
            case TileType.TileBuildingHeadQuartersColor03:
                return (int)tileType - (int)TileType.TileBuildingHeadQuartersColor00;
            case TileType.TileBuildingAirportColor00:
            case TileType.TileBuildingAirportColor01:
            case TileType.TileBuildingAirportColor02:
            case TileType.TileBuildingAirportColor03:
                return (int)tileType - (int)TileType.TileBuildingAirportColor00;
            case TileType.TileBuildingCityColor00:
            case TileType.TileBuildingCityColor01:
            case TileType.TileBuildingCityColor02:
            case TileType.TileBuildingCityColor03:
                return (int)tileType - (int)TileType.TileBuildingCityColor00;
            case TileType.TileBuildingFactoryColor00:
            case TileType.TileBuildingFactoryColor01:
            case TileType.TileBuildingFactoryColor02:
            case TileType.TileBuildingFactoryColor03:
                return (int)tileType - (int)TileType.TileBuildingFactoryColor00;
            default:
                return -1;
        }
    }


    /** Resource manager part */
    public static List<TileController> GetBuildings(List<TileController> checkTiles) {
        List<TileController> ret = new List<TileController>();
        foreach (TileController tileController in checkTiles) {
            if (tileController.IsBuilding()) {
                ret.Add(tileController);
            }
        }
        return ret;
    }

    /// <summary>
    /// buildingType is compared with the block's base value, so only base types such as
    /// TileBuildingCity match tiles; a coloured type matches nothing.
    /// </summary>
    public static List<TileController> GetBuildingOfType(List<TileController> checkTiles, TileResourceManager.TileType buildingType) {

        List<TileController> buildingList = GetBuildings(checkTiles);
        List<TileController> ret = new List<TileController>();
        foreach(TileController tileController in buildingList){
            if (GetBuildingTileType(tileController) == (int)buildingType) {
                ret.Add(tileController);
            }
        }

        return ret;
    }
}
