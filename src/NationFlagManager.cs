/*
 * Keeps a pool of flag objects under the map and places one at a tile's lower-left corner on
 * request. Generate takes an inactive flag from the pool, or creates and attaches a new one when
 * all are active, then prepares and positions it. Close hides either every flag or the one on a
 * given tile, returning it to the pool for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class NationFlagManager : XMonoObject
{
    public static NationFlagManager Current;

    List<NationFlagController> controllerList;

    public NationFlagManager()
    {

    }

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        controllerList = new List<NationFlagController>();
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Attaching under the map and zeroing the position puts flags in the same coordinate space
        // as the tiles' anchoredPosition values used in Generate.
        AttachTo(MapController.Current);
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0.0f, 0.0f);
    }

    public void Generate(TileController tileController, Sprite flagSprite)
    {
        NationFlagController nationFlagController = EmptyController();
        nationFlagController.Active(true);
        nationFlagController.Prepare(tileController, flagSprite);
        // Moves the tile's centred position to its lower-left corner, inset by 2 units; for a
        // 52-unit tile that is 24 left and 24 down from the centre.
        nationFlagController.rectTransform.anchoredPosition = tileController.rectTransform.anchoredPosition - MapController.TileSize() / 2 + XVector2Helper.Create(2.0f, 2.0f);
    }

    public void Close()
    {
        foreach(NationFlagController item in controllerList)
        {
            if (item.Active() == true)
                item.Active(false);
        }
    }

    /// <summary>
    /// Only the first active flag found on that tile is hidden.
    /// </summary>
    public void Close(TileController tileController)
    {
        foreach (NationFlagController item in controllerList)
        {
            if ((item.Active() == true) && (item.tileController == tileController))
            {
                item.Active(false);
                break;
            }
        }
    }

    NationFlagController EmptyController()
    {
        foreach (NationFlagController item in controllerList)
        {
            if (item.Active() == false)
                return item;
        }

        NationFlagController empty = XGameObjectHelper.NewObjectWithComponentTypeOf<NationFlagController>();
        empty.AttachTo(this);
        empty.rectTransform.localScale = XVector2Helper.Create(1.0f);

        controllerList.Add(empty);

        return empty;
    }
}
