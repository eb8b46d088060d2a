/*
 * Pools tile objects so that map building can reuse them instead of creating new GameObjects each
 * time. RequestEmptyTileController takes the first free tile, or builds one when none are free,
 * and moves it to the used list. ReturnUsedTileController moves a tile back to the free list and
 * reparents it under the generator. While the loading animation is not active, each update
 * pre-builds four more free tiles until both lists together hold 900.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class TileControllerGenerator : XSingletonMonoObject<TileControllerGenerator> {
	
    List<TileController> tileControllerListEmpty;
    List<TileController> tileControllerListUsed;

	protected override void OnAwake() {
		base.OnAwake();

        tileControllerListEmpty = new List<TileController>();
        tileControllerListUsed = new List<TileController>();
	}

    protected override void OnUpdate() {
        base.OnUpdate();
        // Pre-building stops at 900 tiles in total; at four per frame, that takes 225 frames from
        // empty.
        if (!LoadingAnimationController.Current.Active() && tileControllerListEmpty.Count + tileControllerListUsed.Count < 900) {
            for (int i = 0; i < 4; ++i) {
                // A fresh tile is not in the used list, so the Remove call does nothing and the
                // tile simply joins the free list under this object.
                ReturnUsedTileController(GenerateEmptyTileController());
            }
        }
    }

    public TileController RequestEmptyTileController() {
        TileController tc = null;
        if (tileControllerListEmpty.Count > 0) {
            tc = tileControllerListEmpty.FirstItem();
            tileControllerListEmpty.RemoveFirstItem();
            tileControllerListUsed.Add(tc);
        } else {
            tc = GenerateEmptyTileController();
            tileControllerListUsed.Add(tc);
        }

        return tc;
    }

    public void ReturnUsedTileController(TileController tileController) {
        tileControllerListEmpty.Add(tileController);
        tileControllerListUsed.Remove(tileController);

        tileController.AttachTo(transform);
    }

    public void ReturnUsedTileController(List<TileController> tileControllerList) {
        foreach (TileController tileController in tileControllerList) {
            ReturnUsedTileController(tileController);
        }
    }

    /** private methods */

    private TileController GenerateEmptyTileController() {
        GameObject newGO = new GameObject();
        RectTransform rectTransfrom  = newGO.AddComponent<RectTransform>();
        Image image = newGO.AddComponent<Image>();
        Button button = newGO.AddComponent<Button>();
        // Each tile gets a RectTransform, an Image and a Button. The Button's click calls the
        // tile's OnClicked, with the Image as its visual target.
        TileController ret = newGO.AddComponent<TileController>();

        rectTransfrom.anchorMin = XVector2Helper.Create(0f);
        rectTransfrom.anchorMax = XVector2Helper.Create(0f);
        // Zero anchors and pivot make anchoredPosition measure from the parent's corner, matching
        // what SetData assigns from MapController.TileWorldPosition.
        rectTransfrom.pivot = XVector2Helper.Create(0f);
        rectTransfrom.sizeDelta = MapController.TileSize();

        rectTransfrom.anchoredPosition = XVector2Helper.Create(0f);

        button.targetGraphic = image;
        button.onClick.AddListener(ret.OnClicked);

        return ret;
    }
}
