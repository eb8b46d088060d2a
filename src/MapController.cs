/*
 * Holds a staggered-row tile map: a MapHeader plus one TileController per cell. The tiles are kept
 * in row-major order in tileControllerList, indexed by identifier in a dictionary, with building
 * tiles listed separately. Loading reads the header, calls Reset to return old tiles and size the
 * map rect, adds width × height empty pooled tiles, lets the stream fill them, collects buildings
 * and runs FinalizeMapGeneration. That pass links each tile to six neighbours and picks shoreline
 * sprites for water. Tile clicks go to every registered IMapController listener, and static
 * helpers give the 52-unit tile size and tile positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapController : XMonoObject, IXMemoryStream
{
    /// <summary>
    /// Set in OnAwake to the instance that woke last.
    /// </summary>
    public static MapController Current = null;

    private int Version = 1;

    public RectTransform rectTransform { get; private set; }
    public RectTransform tileRectTransform { get; private set; }
    /// <summary>
    /// A tile's list index equals its tileIdentifier. When tiles are added row by row it also
    /// equals y × width + x, which GetTile(x, y) relies on.
    /// </summary>
    public List<TileController> tileControllerList { get; private set; } //serialize 可能

    public MapHeader header = null;
    /// <summary>
    /// Keyed by tileIdentifier; Reset replaces it together with the list.
    /// </summary>
    Dictionary<int, TileController> tileControllerDictionary = null;

    /// <summary>
    /// Tiles that TileResourceManager classes as buildings; the headquarters and colour queries
    /// search only this list.
    /// </summary>
    public List<TileController> buildingList = null;

    /// <summary>
    /// ReadFrom reads these back in the same order: version, header, tiles.
    /// </summary>
    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        memoryStream.Write(this.header);
        memoryStream.Write(this.tileControllerList);
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        int version = memoryStream.ReadInt();
        // The header is read first because its size drives Reset and the number of tiles created.
        this.header.ReadFrom(memoryStream);

        this.Reset(this.header.mapSize.width, this.header.mapSize.height);

        // Creates width × height empty tiles (a 10×8 map gives 80), which the list read that
        // follows is given to read into.
        for (int i = 0; i < header.mapSize.width * header.mapSize.height; i++)
        {
            this.AddTile(TileControllerGenerator.Instance.RequestEmptyTileController());
        }

        memoryStream.ReadIXMemoryStreamInterfaceList(this.tileControllerList);

        // Reset left this list empty, so only building tiles end up in it.
        foreach (var item in tileControllerList)
        {
            if (TileResourceManager.IsBuilding(item) == true)
            {
                buildingList.Add(item);
            }
            else
            {
                buildingList.Remove(item);
            }
        }

        // Linking needs every tile in place, so it runs last.
        FinalizeMapGeneration();
    }

    /// <summary>
    /// Copies the bytes into a fresh stream, rewinds it, skips the map version int and reads only
    /// the header; the tile data is never touched.
    /// </summary>
    public static MapHeader LoadHeader(byte[] mapBinary)
    {
        XMemoryStream memoryStream = new XMemoryStream();
        memoryStream.Write(mapBinary);
        memoryStream.Position = 0;
        int version = memoryStream.ReadInt();
        MapHeader header = new MapHeader();
        header.ReadFrom(memoryStream);
        return header;
    }

    /// <summary>
    /// Same header-only read as the byte overload, but from a streaming-assets file.
    /// </summary>
    public static MapHeader LoadHeader(string mapFileName)
    {
        XMemoryStream memoryStream = XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.LoadFile(mapFileName);
        memoryStream.Position = 0;
        int version = memoryStream.ReadInt();
        MapHeader header = new MapHeader();
        header.ReadFrom(memoryStream);
        return header;
    }

    public void LoadMap(string mapFileName)
    {
        XMemoryStream memoryStream = XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.LoadFile(mapFileName);
        memoryStream.Position = 0;

        this.LoadMap(memoryStream);
    }

    public void LoadMap(XMemoryStream memoryStream)
    {
        this.ReadFrom(memoryStream);
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        rectTransform = this.GetComponent<RectTransform>();
        tileRectTransform = this.transform.FindChild("Tile").GetComponent<RectTransform>();
        header = new MapHeader();
    }

    /// <summary>
    /// Every listener registered for IMapController receives the clicked tile, in the order
    /// GetEventListener returns them.
    /// </summary>
    private void CallEventListenerTileClicked(TileController tileController)
    {
        var eventListenerList = this.GetEventListener<IMapController>();
        foreach (var item in eventListenerList)
        {
            item.TileClicked(tileController);
        }
    }

    #region 控件元表初始化
    /// <summary>
    /// Width leaves half a tile for the shifted odd rows, and rows after the first add three
    /// quarters of a tile each. A 10×8 map gives 10 × 52 + 26 = 546 by 52 + 7 × 39 = 325. Scale
    /// returns to 1 and the building list starts empty.
    /// </summary>
    public void Reset(int mapSizeWidth, int mapSizeHeight)
    {
        tileRectTransform.DetachChildren();
        if (this.tileControllerList != null)
        {
            XSingletonMonoObject<TileControllerGenerator>.Instance.ReturnUsedTileController(this.tileControllerList);
        }
        this.tileControllerList = new List<TileController>();
        tileControllerDictionary = new Dictionary<int, TileController>();

        this.header.mapSize = new XVector2Int(mapSizeWidth, mapSizeHeight);
        this.rectTransform.sizeDelta = XVector2Helper.Create(
            mapSizeWidth * TileSize().x + TileSize().x * 0.5f,
            TileSize().y + (mapSizeHeight - 1) * TileSize().y * 3f / 4f);

        this.rectTransform.localScale = XVector2Helper.Create(1f);
        buildingList = new List<TileController>();
    }

    /// <summary>
    /// Needs Reset to have run, since the list and dictionary are created there.
    /// </summary>
    public TileController AddTile(XVector2Int tilePosition, TileResourceManager.TileType tileType, bool road, int nationIdentifier)
    {
        var result = TileControllerGenerator.Instance.RequestEmptyTileController();
        result.SetData(tilePosition, tileType, road, nationIdentifier);
        this.AddTile(result);
        return result;
    }

    private void AddTile(TileController tileController)
    {
        // The identifier is the count before adding, so identifiers run 0, 1, 2… and never repeat
        // within one map, which keeps the dictionary Add from throwing.
        tileController.tileIdentifier = tileControllerList.Count;
        this.tileControllerList.Add(tileController);
        // Moves the tile's transform to the end of its parent's child order.
        tileController.rectTransform.SetAsLastSibling();
        this.tileControllerDictionary.Add(tileController.tileIdentifier, tileController);
    }

    public void FinalizeMapGeneration()
    {
        foreach (var item in tileControllerList)
        {
            // Each tile's list is reset before its six neighbours are added, so repeated calls do
            // not pile up links.
            item.LinkedTileControllerList_Reset();
            item.LinkedTileControllerList_Add(item.LinkedTileLeft());
            item.LinkedTileControllerList_Add(item.LinkedTileRight());
            item.LinkedTileControllerList_Add(item.LinkedTileLeftBottom());
            item.LinkedTileControllerList_Add(item.LinkedTileLeftTop());
            item.LinkedTileControllerList_Add(item.LinkedTileRightBottom());
            item.LinkedTileControllerList_Add(item.LinkedTileRightTop());
        }

        foreach (var item in tileControllerList)
        {
            // A water tile below land gets a shoreline sprite: land on each side when both upper
            // neighbours are land, land at the left top or the right top when only that one is. A
            // missing neighbour counts as water.
            if (item.tileType == TileResourceManager.TileType.TileWater)
            {
                //水タイル
                var leftTop = item.LinkedTileLeftTop();
                var rightTop = item.LinkedTileRightTop();

                bool leftTopIsNotWater = false;
                bool rightTopIsNotWater = false;
                if (leftTop != null && leftTop.tileType != TileResourceManager.TileType.TileWater)
                {
                    leftTopIsNotWater = true;
                }
                if (rightTop != null && rightTop.tileType != TileResourceManager.TileType.TileWater)
                {
                    rightTopIsNotWater = true;
                }


                if (leftTopIsNotWater == true && rightTopIsNotWater == true)
                {
                    // Sprites are picked by casting the tile-type enum value to an index into
                    // tileSpriteArray.
                    item.tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWaterWithLandEachside];
                }
                else if (leftTopIsNotWater == true)
                {
                    item.tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWaterWithLandLeftTop];
                }
                else if (rightTopIsNotWater == true)
                {
                    item.tileImage.sprite = TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWaterWithLandRightTop];
                }
                else
                {
                    //通常の水タイル
                }
            }
            else
            {
                //水ではない
            }
        }
    }
    #endregion

    #region 타일 정보
    /// <summary>
    /// Returns null for coordinates off the map; otherwise indexes row-major, so (3, 2) on a
    /// 10-wide map is index 23.
    /// </summary>
    public TileController GetTile(int tilePositionX, int tilePositionY)
    {
        if (tilePositionX < 0 || tilePositionX >= this.header.mapSize.width)
        {
            return null;
        }
        if (tilePositionY < 0 || tilePositionY >= this.header.mapSize.height)
        {
            return null;
        }

        return this.tileControllerList[tilePositionY * this.header.mapSize.width + tilePositionX];
    }

    public void OnTileClicked(TileController tileController)
    {
        this.CallEventListenerTileClicked(tileController);
    }

    public int HeadQuartersCount()
    {
        // Counts neutral headquarters too.
        return this.HeadQuartersList(true).Count;
    }

    public List<TileController> HeadQuartersList(bool includeNeurtalBuilding)
    {
        List<TileController> result = new List<TileController>();
        foreach (var item in buildingList)
        {
            if(TileResourceManager.IsHeadQuarters(item.tileType, includeNeurtalBuilding) == true)
            {
                result.Add(item);
            }
        }
        return result;
    }

    public List<TileController> BuildingList(int colorIndex)
    {
        List<TileController> result = new List<TileController>();
        foreach (var item in buildingList)
        {
            // Keeps buildings whose colour index equals the requested one.
            if(TileResourceManager.GetBuildingColorIndex(item) == colorIndex)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Unlike the coordinate overloads, an unknown identifier makes the dictionary indexer throw
    /// KeyNotFoundException instead of returning null.
    /// </summary>
    public TileController GetTile(int tileIdentifier)
    {
        return tileControllerDictionary[tileIdentifier];
    }

    public TileController GetTile(XVector2Int tilePosition)
    {
        return this.GetTile(tilePosition.x, tilePosition.y);
    }

    public static Vector2 TileSize()
    {
        //-1로 배치하지 않는 이유 -1해서 배치하니까 타일 사이에 틈이있더라. 
        int tileSizeXY = 52;
        return XVector2Helper.Create(tileSizeXY, tileSizeXY);
    }

    public static Vector2 TileWorldPosition(XVector2Int tilePosition)
    {
        return TileWorldPosition(tilePosition.x, tilePosition.y);
    }

    /// <summary>
    /// Odd rows shift right by half a tile and rows are 39 apart. Tile (3, 1) lands at x 26 + 156 =
    /// 182, y 39.
    /// </summary>
    public static Vector2 TileWorldPosition(int tilePositionX, int tilePositionY)
    {
        float offSetX;
        if (tilePositionY % 2 == 0)
        {
            offSetX = 0f;
        }
        else
        {
            offSetX = TileSize().x / 2f;
        }

        return XVector2Helper.Create(offSetX + tilePositionX * TileSize().x, tilePositionY * (TileSize().y * 3f / 4f));
    }
    #endregion
}
