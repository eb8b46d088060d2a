/*
 * Holds unit sprites for each color and returns one animation frame for a given color, unit
 * graphic and frame number.
 */
using UnityEngine;

[System.Serializable]
public class BattleUnitSpriteData{
	public int colorIndex;
	public Sprite[] spriteArray;
	//spriteArray.Length==5 * BatleUnitResourceManager.UnitGraphicIdentifier 
}
public class BattleUnitResourceManager : XMonoObject {

	public BattleUnitSpriteData[] spriteDataArray;

	public static BattleUnitResourceManager Current;

	/// <summary>
	/// The order matters, because each identifier's numeric value selects its block of frames in
	/// spriteArray.
	/// </summary>
	public enum UnitGraphicIdentifier{
		Infantry0,
		Infantry1,
		Infantry2,
		Tank0,
		Tank1,
		Tank2,
		Tank3,
		Vehicle0,
		Vehicle1,
		Vehicle2,
		AntiAircraft0,
		Artillery0,
		AntiAircraft1,
		Helicopter0,
		Helicopter1,
		AircraftFighter0,
		AircraftFighter1
	}

	protected override void OnAwake ()
	{
		base.OnAwake ();
		BattleUnitResourceManager.Current = this;
	}

	public static int FrameCountPerUnit(){
		return 5;
	}

	/// <summary>
	/// The index is identifier * 5 + frame, so Tank0 (value 3) at frame 2 reads sprite 17.
	/// colorIndex is an array position, not a match on the colorIndex field, and the lookup goes
	/// through Current rather than this instance.
	/// </summary>
	public Sprite GetSprite(int colorIndex, UnitGraphicIdentifier identifier, int frameIndex){
		return BattleUnitResourceManager.Current.spriteDataArray [colorIndex].spriteArray [(int)identifier * FrameCountPerUnit() + frameIndex];
	}
}
