/*
 * Builds a flag image the size of one map tile, centred on its anchor, and shows a given sprite
 * for a given tile. OnAwake creates the Image and sets up the RectTransform, and Prepare, which
 * relies on both, stores the tile and sprite and applies the sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NationFlagController : XMonoObject
{
    Image image;

    public Sprite flagSprite;

    public TileController tileController;

    public NationFlagController()
    {

    }

    public RectTransform rectTransform { get; private set; }

    protected override void OnAwake()
    {
        base.OnAwake();

        image = gameObject.AddComponent<Image>();
        rectTransform = gameObject.GetComponent<RectTransform>();

        rectTransform.anchorMin = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.anchorMax = XVector2Helper.Create(0.5f, 0.5f);
        rectTransform.pivot = XVector2Helper.Create(0.5f, 0.5f);

        rectTransform.sizeDelta = MapController.TileSize();

        // The CanvasGroup stops the flag from catching raycasts, so clicks pass through to
        // whatever lies beneath it.
        CanvasGroup canvasGroup = gameObject.AddComponent<CanvasGroup>();
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }

    public void Prepare(TileController tileController, Sprite flagSprite)
    {
        this.tileController = tileController;
        this.flagSprite = flagSprite;

        rectTransform.localScale = XVector2Helper.Create(1.0f, 1.0f);

        UpdateData();
    }

    void UpdateData()
    {
        image.sprite = flagSprite;
    }
}
