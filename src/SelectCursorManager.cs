/*
 * Shows cursors of four kinds over tiles, drawn from a pool of SelectCursorController objects kept
 * under this object. Generate reuses an inactive cursor or makes a new one, prepares it for its
 * type and places it on the tile. The Close methods only deactivate cursors, so the pool never
 * shrinks.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectCursorManager : XMonoObject {

	public enum Type{
		Selected,
		MovePossible,
		AttackPossible,
		AttackTarget
	}

	public Sprite[] cursorSpriteSelectedArray;
	public Sprite[] cursorSpriteAttackTargetArray;
	public Sprite[] cursorSpriteAttackPossibleArray;
	public Sprite[] cursorSpriteMovePossibleArray;

	public static SelectCursorManager Current;

	private List<SelectCursorController> cursorControllerList;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		SelectCursorManager.Current = this;
		this.cursorControllerList = new List<SelectCursorController> ();
	}
	protected override void OnStart ()
	{
		base.OnStart ();
		// Attached to the map and placed at its origin; Generate positions each cursor from its
		// tile's anchoredPosition.
		this.AttachTo (MapController.Current);
		this.GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0f, 0f);
	}

	/// <summary>
	/// Marks each unit's tile; if two entries share a tile, each gets its own cursor.
	/// </summary>
	public void Generate(SelectCursorManager.Type type, List<BattleUnitController> battleUnitControllerList){
		foreach (BattleUnitController battleUnitController in battleUnitControllerList) {
			this.Generate (type, battleUnitController.TileController ());
		}
	}

	public void Generate(SelectCursorManager.Type type, List<TileController> tileControllerList){
		foreach (TileController tileController in tileControllerList) {
			this.Generate (type, tileController);
		}
	}
	public void Generate(SelectCursorManager.Type type, TileController tileController){
		// Each call takes a cursor from the pool, so calling Generate twice for the same tile and
		// type shows two cursors.
		SelectCursorController selectCursorController = this.EmptyController ();
		selectCursorController.Active (true);
		// Every type animates at 0.2 s per frame; only the sprite set differs.
		switch (type) {
		case SelectCursorManager.Type.Selected:
			selectCursorController.Prepare(tileController, type, this.cursorSpriteSelectedArray, 0.2f);
			break;
		case SelectCursorManager.Type.MovePossible:
			selectCursorController.Prepare(tileController, type, this.cursorSpriteMovePossibleArray, 0.2f);
			break;
		case SelectCursorManager.Type.AttackPossible:
			selectCursorController.Prepare(tileController, type, this.cursorSpriteAttackPossibleArray, 0.2f);
			break;
		case SelectCursorManager.Type.AttackTarget:
			selectCursorController.Prepare(tileController, type, this.cursorSpriteAttackTargetArray, 0.2f);
			break;
		}
		// Places the cursor at the tile's anchored position, moved back by half a tile and then 2
		// units right and up. For example, a tile at (100,100) with 64x64 tiles gives (70,70).
		selectCursorController.rectTransform.anchoredPosition = tileController.rectTransform.anchoredPosition - MapController.TileSize () / 2 + XVector2Helper.Create(2f, 2f);
	}
	public void Close(){
		foreach (SelectCursorController selectCursorController in this.cursorControllerList) {
			if (selectCursorController.Active ()) {
				selectCursorController.Active (false);
			}
		}
	}
	public void Close(SelectCursorManager.Type type){
		foreach (SelectCursorController selectCursorController in this.cursorControllerList) {
			if (selectCursorController.Active () && selectCursorController.type == type) {
				selectCursorController.Active (false);
			}
		}
	}
	/// <summary>
	/// Stops at the first active cursor on the tile, so any other cursors on that tile stay shown.
	/// </summary>
	public void Close(TileController tileController){
		foreach (SelectCursorController selectCursorController in this.cursorControllerList) {
			if (selectCursorController.Active () && selectCursorController.tileController == tileController) {
				selectCursorController.Active (false);
				break;
			}
		}
	}
	/// <summary>
	/// Returns the first inactive cursor in the list. When all cursors are active, a new one is
	/// created, parented here and added to the pool. The caller must activate it, as Generate does.
	/// </summary>
	private SelectCursorController EmptyController(){
		foreach (SelectCursorController selectCursorController in this.cursorControllerList) {
			if (selectCursorController.Active () == false) {
				return selectCursorController;
			}
		}
		SelectCursorController newController = XGameObjectHelper.NewObjectWithComponentTypeOf<SelectCursorController> ();
		newController.AttachTo (this);
		newController.rectTransform.localScale = XVector2Helper.Create (1f);
		this.cursorControllerList.Add (newController);
		return newController;
	}
}
