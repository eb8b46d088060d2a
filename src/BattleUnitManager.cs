/*
 * Owns every battle unit on the map. It instantiates units from a prefab under its own
 * RectTransform, keeps them in battleUnitControllerList, and writes that list to the auto-save
 * stream. ReadFrom recreates each unit through Generate and then hands it to its nation, so
 * NationManager must be loaded first. Lookups by tile, position or nation are linear scans over
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleUnitManager : XMonoObject, IXMemoryStream{

	public static BattleUnitManager Current;

	public GameObject battleUnitPrefab;

	public List<BattleUnitController> battleUnitControllerList;

	private RectTransform rectTransform;

	/// <summary>
	/// Written at the head of the stream, ahead of the unit list.
	/// </summary>
	private static int Version = 1;

	public void WriteTo(XMemoryStream memoryStream){

		memoryStream.Write (Version);
		memoryStream.Write<BattleUnitController> (this.battleUnitControllerList);

	}
	public void ReadFrom(XMemoryStream memoryStream){
		// The version number is read only to advance the stream; its value does not change how the
		// rest is read.
		memoryStream.ReadInt ();
		// Generate adds each unit to the list before its data is read. Only after that is the unit
		// registered with the nation named by its loaded nationIdentifier.
		for (int count = memoryStream.ReadInt(); count > 0; count--) {
			BattleUnitController battleUnitController = Generate ();
			battleUnitController.ReadFrom (memoryStream);
			NationManager.Current.GetNationController (battleUnitController.nationIdentifier).AddBattleUnit (battleUnitController);
		}

	}


	protected override void OnAwake ()
	{
		base.OnAwake ();
		BattleUnitManager.Current = this;
		this.rectTransform = this.GetComponent<RectTransform> ();
		this.battleUnitControllerList = new List<BattleUnitController> ();
	}
	protected override void OnStart ()
	{
		base.OnStart ();
		this.AttachTo (MapController.Current);
	}

	/// <summary>
	/// Every creation path ends here, so the list holds every unit this manager made. The unit
	/// returned is not yet initialized.
	/// </summary>
	public BattleUnitController Generate(){
		BattleUnitController battleUnitController = GameObject.Instantiate (this.battleUnitPrefab).GetComponent<BattleUnitController> ();
		battleUnitController.AttachTo (this.rectTransform);
		battleUnitControllerList.Add (battleUnitController);
		return battleUnitController;
	}
	public BattleUnitController Generate(
		TileController tileController,
		BattleUnitAttribute battleUnitAttribute,
		int nationIdentifier
	){
		BattleUnitController battleUnitController = this.Generate ();
		battleUnitController.Initialize (
			tileController,
			battleUnitAttribute,
			nationIdentifier);
		return battleUnitController;
	}
	public BattleUnitController Generate(
		TileController tileController,
		NationController nationController,
		BattleUnitAttribute battleUnitAttribute
	){
		return this.Generate (tileController, battleUnitAttribute, nationController.nationIdentifier);
	}
	/// <summary>
	/// The unit is destroyed first and then dropped from the list, so later lookups no longer find
	/// it.
	/// </summary>
	public void DestroyBattleUnit(BattleUnitController battleUnitController){
		battleUnitController.Destroy ();
		this.battleUnitControllerList.Remove (battleUnitController);
	}

	public List<BattleUnitController> GetBattleUnitList(NationController nationController){
		List<BattleUnitController> list = new List<BattleUnitController> ();
		foreach (BattleUnitController battleUnitController in this.battleUnitControllerList) {
			if (battleUnitController.nationIdentifier == nationController.nationIdentifier) {
				list.Add (battleUnitController);
			}
		}
		return list;
	}

	public BattleUnitController GetBattleUnit(TileController tileController){
		return this.GetBattleUnit (tileController.tilePosition);
	}

	/// <summary>
	/// Returns the first unit whose tilePosition equals the argument, or null if there is none.
	/// </summary>
	public BattleUnitController GetBattleUnit(XVector2Int tilePosition){
		foreach (BattleUnitController battleUnitController in this.battleUnitControllerList) {
			if (battleUnitController.tilePosition == tilePosition) {
				return battleUnitController;
			}
		}
		return null;
	}
	/// <summary>
	/// Adds one entry per tile, in tile order, including what GetBattleUnitController returns for
	/// an empty tile, so the result can hold nulls and always has tileList's length.
	/// </summary>
	public static List<BattleUnitController> BattleUnitListOfTiles(List<TileController> tileList){
		List<BattleUnitController> result = new List<BattleUnitController> ();
		foreach (TileController tileController in tileList) {
			result.Add (tileController.GetBattleUnitController ());
		}
		return result;
	}
	public static List<TileController> BattleUnitsTileList(List<BattleUnitController> battleUnitList){
		List<TileController> result = new List<TileController> ();
		foreach (BattleUnitController battleUnitController in battleUnitList) {
			result.Add (battleUnitController.TileController ());
		}
		return result;
	}

	/// <summary>
	/// Sets the drawing order by walking the map's tile list from the end and giving each unit
	/// found the next sibling index, starting at 0. Later siblings draw on top. With units on the
	/// first and third of tiles [A, B, C], the unit on C gets index 0 and the unit on A gets 1, so
	/// A's unit draws over C's.
	/// </summary>
	public void ReorderBattleUnits(){
		int siblingIndex = 0;
		foreach (TileController tileController in MapController.Current.tileControllerList.CloneReversed()) {
			BattleUnitController battleUnitController = tileController.GetBattleUnitController ();
			if (battleUnitController != null) {
				battleUnitController.transform.SetSiblingIndex (siblingIndex);
				siblingIndex++;
			}
		}
	}

}
