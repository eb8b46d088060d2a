/*
 * Draws one looping animated cursor over a tile. Prepare sets the tile, type, frames and frame
 * time and shows the first frame. OnUpdate then advances the time every frame and picks the
 * matching sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCursorController : XMonoObject {
	public Sprite[] spriteArray;
	public SelectCursorManager.Type type{private set; get;}
	public Image image{ private set; get;}
	public RectTransform rectTransform{ private set; get;}
	public TileController tileController;
	private float runTime;
	private float animationTimePerFrame = 1f;
	protected override void OnAwake ()
	{
		base.OnAwake ();
		this.image = this.gameObject.AddComponent<Image> ();
		this.rectTransform = this.gameObject.GetComponent<RectTransform> ();
		this.rectTransform.anchorMin = XVector2Helper.Create (0.5f, 0.5f);
		this.rectTransform.anchorMax = XVector2Helper.Create (0.5f, 0.5f);
		this.rectTransform.pivot = XVector2Helper.Create (0.5f, 0.5f);
		this.rectTransform.sizeDelta = MapController.TileSize ();
		// The cursor ignores raycasts, so taps reach whatever lies under it.
		CanvasGroup canvasGroup = this.gameObject.AddComponent<CanvasGroup> ();
		canvasGroup.blocksRaycasts = false;
		canvasGroup.interactable = false;
	}

	public void Prepare (TileController tileController, SelectCursorManager.Type type, Sprite[] spriteArray, float animationTimePerFrame) {
		this.tileController = tileController;
		this.type = type;
		this.spriteArray = spriteArray;
		this.runTime = 0;
		this.animationTimePerFrame = animationTimePerFrame;
		// AttackPossible cursors are drawn at 90% size; all other types are drawn at full size.
		if (type == SelectCursorManager.Type.AttackPossible) {
			this.rectTransform.localScale = XVector2Helper.Create (0.9f, 0.9f);
		} else {
			this.rectTransform.localScale = XVector2Helper.Create (1f, 1f);
		}
		this.UpdateData ();
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate ();
		this.runTime += Time.deltaTime;
		this.UpdateData ();
	}

	private void UpdateData(){
		// Wraps runTime into one animation cycle and then picks the frame. With 4 sprites at 0.2
		// s, one cycle is 0.8 s, so a runTime of 1.05 wraps to 0.25 and shows sprite 1. This needs
		// a non-empty spriteArray and a positive frame time, or the loop cannot end.
		while (this.runTime >= this.spriteArray.Length * this.animationTimePerFrame) {
			this.runTime -= this.spriteArray.Length * this.animationTimePerFrame;
		}
		int index = (int)(this.runTime / this.animationTimePerFrame);
		this.image.sprite = this.spriteArray [index];
	}
}
