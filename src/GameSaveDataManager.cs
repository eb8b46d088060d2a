/*
 * Saves and restores the whole match through one stream in a fixed order: map, camera, nations,
 * then battle units. Loading reads in that same order. Units come last because their ReadFrom
 * registers each unit with an already-loaded nation.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSaveDataManager : XSingletonMonoObject<GameSaveDataManager> {

	private string autoSaveFileName = "AutoSave.dat";

	public bool AutoSaveFileExists(){
		return XPersistentDataManager.Exists (this.autoSaveFileName);
	}
	public void AutoSaveFileRemove(){
		XPersistentDataManager.Remove (this.autoSaveFileName);
	}

	public void AutoSaveFileLoad(){
		XMemoryStream memoryStream = XPersistentDataManager.Load (this.autoSaveFileName);
		MapController.Current.LoadMap (memoryStream);
		MapCamera.Current.ReadFrom (memoryStream);
		NationManager.Current.ReadFrom (memoryStream);
		BattleUnitManager.Current.ReadFrom (memoryStream);
	}

	public void AutoSaveFileSave(){
		XMemoryStream memoryStream = new XMemoryStream();
		MapController.Current.WriteTo (memoryStream);
		MapCamera.Current.WriteTo (memoryStream);
		NationManager.Current.WriteTo (memoryStream);
		BattleUnitManager.Current.WriteTo (memoryStream);

		// Rewinds the stream so Save starts from the first byte written.
		memoryStream.Position = 0;
		XPersistentDataManager.Save (memoryStream, this.autoSaveFileName);
	}
}
