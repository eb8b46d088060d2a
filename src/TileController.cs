/*
 * Represents one map tile as a UI object that holds its grid position, tile type, road flag and
 * owning nation. WriteTo and ReadFrom save and restore those fields through an XMemoryStream, and
 * reading rebuilds the sprite and placement via SetData. Neighbours are looked up through
 * MapController.Current.GetTile on a grid where odd and even rows are shifted.
 * linkedTileControllerList holds cached neighbours and drives building counts, A* links,
 * water-edge sprites and nearby battle-unit queries. OnAwake must run before SetData or any sprite
 * update, because it fetches the RectTransform and Image those calls use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class TileController : XMonoObject, IXAStarNode, IXMemoryStream, IBeginDragHandler, IDragHandler, IEndDragHandler{
//  WriteTo and ReadFrom are binding on MemoryStream.

	public int tileIdentifier;

    public XVector2Int tilePosition;
    public TileResourceManager.TileType tileType;
    public int nationIdentifier;
    /// <summary>
    /// OnAwake replaces the null with an empty list, so every loop over this list assumes OnAwake
    /// has already run.
    /// </summary>
    public List<TileController> linkedTileControllerList = null;  // tileController cache

    public bool road { get; private set; }

    /// <summary>
    /// WriteTo writes this first, but ReadFrom reads it into a local and never branches on it, so
    /// field order in the stream must stay fixed.
    /// </summary>
    private int Version = 1;

    public RectTransform rectTransform { get; private set; }
    public Image tileImage { get; private set; }

    /// <summary>
    /// The write order here is identifier, position, tile type as int, road, then nation. ReadFrom
    /// must read in exactly the same order, or every later field shifts.
    /// </summary>
    public void WriteTo(XMemoryStream memoryStream) {
        memoryStream.Write(Version);
        memoryStream.Write(tileIdentifier);
        memoryStream.Write(tilePosition);
        memoryStream.Write((int)tileType);
        memoryStream.Write(road);
        memoryStream.Write(nationIdentifier);
    }

    public void ReadFrom(XMemoryStream memoryStream) {
        // Read only to move past the version field; its value is not used.
        int version = memoryStream.ReadInt();
        tileIdentifier = memoryStream.ReadInt();

        tilePosition = memoryStream.ReadIXMemoryStreamInterface<XVector2Int>();
        tileType = (TileResourceManager.TileType)memoryStream.ReadInt();
        road = memoryStream.ReadBool();
        nationIdentifier = memoryStream.ReadInt();

        // SetData places the tile and picks its sprite again. Because the road flag forces
        // TileRoadCross, a road tile always comes back with that type, whatever type was stored.
        SetData(tilePosition, tileType, road, nationIdentifier);
    }

    protected override void OnAwake() {
        base.OnAwake();

        rectTransform = GetComponent<RectTransform>();
        rectTransform.localScale = XVector2Helper.Create(1f);
        tileImage = GetComponent<Image>();

        road = false;

        LinkedTileControllerList_Reset();
    }

	/// <summary>
	/// Parents the tile under the map's tile container, positions it from tilePosition and resets
	/// its scale to 1. When road is true, the tile becomes a road cross.
	/// </summary>
	public void SetData(XVector2Int tilePosition, TileResourceManager.TileType tileType, bool road, int nationIdentifier) {
		this.tilePosition = tilePosition;
		this.road = road;
		this.nationIdentifier = nationIdentifier;

        // The road flag overrides the tileType argument, so the sprite chosen below is the road
        // cross.
        if (road) {
			tileType = TileResourceManager.TileType.TileRoadCross;
		}
		this.tileType = tileType;

        // The sprite array is indexed by the enum's integer value, so it needs one entry per
        // TileType in enum order.
        tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)tileType];
        // Reparenting comes first so that the anchored position and scale below are relative to
        // the map's tile container.
        AttachTo(MapController.Current.tileRectTransform);
        rectTransform.anchoredPosition = MapController.TileWorldPosition(this.tilePosition);
        rectTransform.localScale = XVector2Helper.Create(1);
	}

    public void LinkedTileControllerList_Reset() {
        linkedTileControllerList = new List<TileController>();
    }

    public void LinkedTileControllerList_Add(TileController tileController) {
        if (tileController == null) { return;}
        linkedTileControllerList.Add(tileController);
    }

    /// <summary>
    /// Odd rows sit half a tile to the right, so the upper-left neighbour's x depends on row
    /// parity. For example, (3,2) gives (2,3), while (3,3) gives (3,4).
    /// </summary>
    public TileController LinkedTileLeftTop() {
        if (tilePosition.y % 2 == 0){
            return MapController.Current.GetTile(tilePosition.x - 1, tilePosition.y + 1);
        } else {
            return MapController.Current.GetTile(tilePosition.x, tilePosition.y + 1);
        }
    }

    /// <summary>
    /// Mirrors LinkedTileLeftTop. For example, (3,2) gives (3,3), while (3,3) gives (4,4).
    /// </summary>
    public TileController LinkedTileRightTop() {
        if (tilePosition.y % 2 == 0) {
            return MapController.Current.GetTile(tilePosition.x, tilePosition.y + 1);
        } else {
            return MapController.Current.GetTile(tilePosition.x + 1, tilePosition.y + 1);
        }
    }

    /// <summary>
    /// Same parity rule as LinkedTileLeftTop, one row down. For example, (3,2) gives (2,1).
    /// </summary>
    public TileController LinkedTileLeftBottom() {
        if (tilePosition.y % 2 == 0) {
            return MapController.Current.GetTile(tilePosition.x - 1, tilePosition.y - 1);
        } else {
            return MapController.Current.GetTile(tilePosition.x, tilePosition.y - 1);
        }
    }

    /// <summary>
    /// Same parity rule, one row down. For example, (3,3) gives (4,2).
    /// </summary>
    public TileController LinkedTileRightBottom() {
        if (tilePosition.y % 2 == 0) {
            return MapController.Current.GetTile(tilePosition.x, tilePosition.y - 1);
        } else {
            return MapController.Current.GetTile(tilePosition.x + 1, tilePosition.y - 1);
        }
    }

    /// <summary>
    /// Side neighbours share the row, so no parity shift is needed.
    /// </summary>
    public TileController LinkedTileLeft() {
        return MapController.Current.GetTile(tilePosition.x - 1, tilePosition.y);
    }

    public TileController LinkedTileRight() {
        return MapController.Current.GetTile(tilePosition.x + 1, tilePosition.y);
    }

    public void OnClicked() {
		// A touch that panned the camera is not treated as a tile click.
		if (!MapCamera.Current.movedInThisTouchProcess) {
			MapController.Current.OnTileClicked(this);
		}
    }

    public void UpdateBuildingSprite() {
        // The building type comes from the owning nation's colour. For a city (base 5) whose
        // nation has colour 2, the index is 5 + 2 + 1 = 8, which is TileBuildingCityColor02.
        tileType = (TileResourceManager.TileType) TileResourceManager.GetBuildingSpriteIndex(this);
        tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)tileType];
    }

    /// <summary>
    /// Same calculation, but with a caller-supplied colour instead of the tile's own nation colour.
    /// </summary>
    public void UpdateBuildingSprite(int nationColorIdentifier) {
        tileType = (TileResourceManager.TileType) TileResourceManager.GetBuildingSpriteIndex(this, nationColorIdentifier);
        tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)tileType];
    }

    public List<TileController> LinkedBuildingList() {
        List<TileController> ret = new List<TileController>();
        foreach (TileController tileController in linkedTileControllerList) {
            if (tileController.IsBuilding()) {
                ret.Add(tileController);
            }
        }

        return ret;
    }

    public int LinkedBuildingCount() {
        int ret = 0;

        for (int i = 0; i < linkedTileControllerList.Count; ++i){
            if (linkedTileControllerList[i].IsBuilding()) { ret += 1;}
        }

        return ret;
    }

    /** Functions based on tile type */

    public bool IsBuilding()
    {
        return TileResourceManager.IsBuilding(tileType);
    }

    public bool IsRoadConnectable() {
        // The road flag makes a tile connectable even when its type is not a road or building.
        return road || TileResourceManager.IsRoadConnectable(tileType);
    }

    public bool IsWater() {
        return TileResourceManager.IsWater(tileType);
    }

    public void SetTile(TileResourceManager.TileType tileType) {
        this.tileType = tileType;
        tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)tileType];

        // The tile refreshes its own water edge and then each cached neighbour's, because a
        // land/water change affects the edge sprite of the neighbours around it.
        UpdateWaterWithLand();
        UpdateLinkedTileWiterWithLand();
    }

    public void UpdateLinkedTileWiterWithLand() {
        foreach (TileController tc in linkedTileControllerList) {
            tc.UpdateWaterWithLand();
        }
    }

    /// <summary>
    /// Only the sprite changes here; tileType keeps its water value, so IsWater stays true. Rock
    /// water tiles are also redrawn, using an edge sprite or the plain water sprite. Only the two
    /// upper neighbours decide which edge sprite is drawn.
    /// </summary>
    public void UpdateWaterWithLand() {
        if (IsWater()) {
            bool tileLeftTopIsLand = false;
            bool tileRightTopIsLand = false;

            TileController ttl = LinkedTileLeftTop();
            TileController ttr = LinkedTileRightTop();
            // A missing neighbour, such as off the map edge, counts as not land.
            if (ttl != null && !ttl.IsWater()) {
                tileLeftTopIsLand = true;
            }

            if (ttr != null && !ttr.IsWater()) {
                tileRightTopIsLand = true;
            }

            if (tileLeftTopIsLand && tileRightTopIsLand) {
                tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWaterWithLandEachside];
            } else if (tileLeftTopIsLand) {
                tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWaterWithLandLeftTop];
            } else if (tileRightTopIsLand) {
                tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWaterWithLandRightTop];
            } else {
                tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWater];
            }
        }
    }

    // -1 if not correct type for nation color
	public int GetNationColorIndex() {
		// Coloured buildings return 0 to 3. Neutral base buildings such as TileBuildingCity also
		// return -1 through GetBuildingColorIndex.
		if (!TileResourceManager.IsBuilding(tileType)) { 
            return -1;
        }
        return TileResourceManager.GetBuildingColorIndex(this);
	}


    /** Functions based on AStar */

	public List<IXAStarNode> LinkedNodeList() {
		List<IXAStarNode> nodeList = new List<IXAStarNode> ();
		// Copies the cached neighbours into the interface-typed list that the A* node contract
		// requires.
		foreach (TileController tc in linkedTileControllerList) {
			nodeList.Add(tc);
		}
		return nodeList;
	}


    /** Funtions based on battle unit */

	public List<BattleUnitController> LinkedBattleUnitList()
	{
		List<BattleUnitController> retList = new List<BattleUnitController> ();

		foreach (TileController tc in linkedTileControllerList) {
			// A null result means no unit stands on that neighbour, and the neighbour is skipped.
			BattleUnitController buc = BattleUnitManager.Current.GetBattleUnit( tc );

			if ( buc != null ) {
				retList.Add (buc);
			}
		}

		return retList;
    }

    public List<BattleUnitController> LinkedEnemyNationsBattleUnitList(int currentNationIdentifier) {
        List<BattleUnitController> ret = new List<BattleUnitController>();

        foreach (BattleUnitController b in LinkedBattleUnitList()) {
            if (b.nationIdentifier != currentNationIdentifier) {
                ret.Add(b);
            }
        }

        return ret;
    }

    public bool LinkedEnemyNationsBattleUnitExists(int currentNationIdentifier) {
        // Stops at the first foreign unit instead of building the full list as
        // LinkedEnemyNationsBattleUnitList does.
        foreach (TileController tileController in linkedTileControllerList) {
            BattleUnitController buc = BattleUnitManager.Current.GetBattleUnit(tileController);

            if (buc != null) {
                if (buc.nationIdentifier != currentNationIdentifier) {
                    return true;
                }
            }
        }

        return false;
    }

	public BattleUnitController GetBattleUnitController()
	{
		// Looks the unit up by grid position rather than by tile reference.
		return BattleUnitManager.Current.GetBattleUnit (tilePosition);
	}

    public void OnBeginDrag(PointerEventData eventData) {
        // Begin and each drag step share one call. TileInputManager records the begin position
        // only on the first call for this tile.
        TileInputManager.Current.TileInputUnitList_Update(this, eventData.position);
    }

    public void OnDrag(PointerEventData eventData) {
        TileInputManager.Current.TileInputUnitList_Update(this, eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData) {
        // Removes this tile's input record, which lowers the touch count used for pan and zoom
        // checks.
        TileInputManager.Current.TileInputUnitList_End(this);
    }

    public NationController GetNationController() {
        return NationManager.Current.GetNationController(this);
    }

    public bool IsHeadQuarters() {
        // The true argument means a neutral headquarters also counts.
        return TileResourceManager.IsHeadQuarters(this, true);
    }

    public override string ToString(){
		return string.Format ("[TileController at{0}]", tilePosition.ToString ());
    }
}
