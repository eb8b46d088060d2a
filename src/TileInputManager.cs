/*
 * Tracks one TileInputUnit for each tile currently being dragged, keyed by TileController
 * reference, with the drag's start and current screen positions. Tiles add or update their unit on
 * drag begin and drag, and remove it on drag end. Callers read the count to tell a single touch
 * (one or more units) from a pinch (two or more). The first unit gives the pan distance, and the
 * first two give squared begin and current spacing for zooming.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TileInputUnit {
    public TileController tileController;
    public Vector2 dragBeginPosition;
    public Vector2 dragCurrentPosition;
}

public class TileInputManager : XMonoObject {
    [HideInInspector]
    public static TileInputManager Current;

    List<TileInputUnit> tileInputUnitList = new List<TileInputUnit>();

    protected override void OnAwake() {
        base.OnAwake();
        Current = this;

        TileInputUnitList_Reset();
    }

    protected override void OnUpdate() {
        base.OnUpdate();
    }

    public void TileInputUnitList_Reset() {
        tileInputUnitList = new List<TileInputUnit>();
    }

    /** use these function when touch and move on tile */

    private TileInputUnit TileInputUnitList_Get(TileController tileController) {
        foreach (TileInputUnit tileInputUnit in tileInputUnitList) {
            if (tileInputUnit.tileController == tileController) {
                return tileInputUnit;
            }
        }

        TileInputUnit ret = new TileInputUnit();
        ret.tileController = tileController;

        tileInputUnitList.Add(ret);
        
        return ret;
    }

    private bool TileInputUnitList_Exists(TileController tileController) {
        foreach (TileInputUnit tileInputUnit in tileInputUnitList) {
            if (tileInputUnit.tileController == tileController) {
                return true;
            }
        }

        return false;
    }

    public void TileInputUnitList_Update(TileController tileController, Vector2 currentPosition) {
        TileInputUnit tiu;

        // The existence check comes first so that dragBeginPosition is set only on the first
        // update; later updates change only dragCurrentPosition.
        if (!TileInputUnitList_Exists(tileController)) {
            tiu = TileInputUnitList_Get(tileController);
            tiu.dragBeginPosition = currentPosition;
            
        } else {
            tiu = TileInputUnitList_Get(tileController);
        }

        tiu.dragCurrentPosition = currentPosition;
    }

    public void TileInputUnitList_End(TileController tileController) {
        foreach (TileInputUnit tileInputUnit in tileInputUnitList) {
            if (tileInputUnit.tileController == tileController) {
                // Removing during the foreach is allowed only because the method returns
                // immediately afterwards.
                tileInputUnitList.Remove(tileInputUnit);
                return;
            }
        }
    }

    public bool TouchValid() {
        if (tileInputUnitList.Count >= 1)
        {
            return true;
        }
        return false;
    }

    public bool ZoomValid() {
        if (tileInputUnitList.Count >= 2) {
            return true;
        }
        return false;
    }

    public TileInputUnit TileInputUnitList_GetTouchUnit()
    {
        // Indexing an empty list throws, so callers should check TouchValid first.
        return tileInputUnitList[0];
    }

    public Vector2 TileInputUnitList_GetSingleTouchMovedDistance()
    {
        return tileInputUnitList[0].dragCurrentPosition - tileInputUnitList[0].dragBeginPosition;
    }

    public List<TileInputUnit> TileInputUnitList_GetZoomUnit() {
        // Takes the two earliest-started drags; callers should check ZoomValid first.
        return tileInputUnitList.Subset(0, 2);
    }

    public float TileInputUnitList_GetZoomBeginDistance() {
        List< TileInputUnit > zoomTiles = TileInputUnitList_GetZoomUnit();
        // Squared distance avoids a square root. For example, points 100 px apart give 10000, and
        // 200 px apart give 40000, so compare squares with squares.
        return (zoomTiles[1].dragBeginPosition - zoomTiles[0].dragBeginPosition).sqrMagnitude;
    }

    public float TileInputUnitList_GetZoomCurrentDistance() {
        List<TileInputUnit> zoomTiles = TileInputUnitList_GetZoomUnit();
        return (zoomTiles[1].dragCurrentPosition - zoomTiles[0].dragCurrentPosition).sqrMagnitude;
    }

	public int TileInputUnitList_Count() {
		return tileInputUnitList.Count;
	}
}
