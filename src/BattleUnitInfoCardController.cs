/*
 * Fills a scrollable UI card with one unit type's stats: name, cost, range, mobility, type and
 * whether it captures buildings. It also shows attack against each unit type, defense, which
 * plants build the unit, and per-terrain mobility cost and attack and defense modifiers. OnAwake
 * looks up every text field by child name once and then hides the card. Open stores the attribute
 * and writes all texts through UpdateData, and OnUpdate resizes the card every frame while it is
 * open. Hiding moves the card far off-screen rather than deactivating it, and Current holds the
 * instance that woke last.
 */
using UnityEngine;
using System.Runtime.Remoting;
using UnityEngine.SceneManagement;


public class BattleUnitInfoCardController : XMonoObject {
	public static BattleUnitInfoCardController Current;
	public RectTransform rectTransform;
	/// <summary>
	/// Attribute passed to the last Open; UpdateData reads every value it shows from here.
	/// </summary>
	private BattleUnitAttribute battleUnitAttribute;
	private UnityEngine.UI.Text unitNameValue;
	private UnityEngine.UI.Text costValue;
	private UnityEngine.UI.Text rangeAttackValue;
	private UnityEngine.UI.Text mobilityValue;
	private UnityEngine.UI.Text typeValue;
	private UnityEngine.UI.Text captureBuildingsValue;
	/// <summary>
	/// Indexed by BattleUnitAttribute.Type value, because UpdateData casts each index back to that
	/// enum, so slot i must hold the text for the attack against type i.
	/// </summary>
	private UnityEngine.UI.Text[] attackStrengthArray;
	private UnityEngine.UI.Text defenseValue;
	private UnityEngine.UI.Text[] productionArray;
	private UnityEngine.UI.Text[] terrainsValueAttackArray;
	private UnityEngine.UI.Text[] terrainsValueMobilityArray;
	private UnityEngine.UI.Text[] terrainsValueDefenseArray;
	private UnityEngine.UI.ScrollRect scrollRect;

	/// <summary>
	/// True between Open and Close; it gates the per-frame resize and decides whether Open resets
	/// the scroll position.
	/// </summary>
	private bool opened;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		// Each new instance overwrites Current, so callers reach the card that woke last.
		BattleUnitInfoCardController.Current = this;
		this.rectTransform = this.GetComponent<RectTransform> ();
		this.scrollRect = this.GetComponentInChildren<UnityEngine.UI.ScrollRect> ();
		unitNameValue = this.transform.FindChild ("TextName").GetComponent<UnityEngine.UI.Text> ();
		costValue = this.FindChild ("TextCostValue").GetComponent<UnityEngine.UI.Text> ();
		rangeAttackValue = this.FindChild ("TextRangeAttackValue").GetComponent<UnityEngine.UI.Text> ();
		mobilityValue = this.FindChild ("TextMobilityValue").GetComponent<UnityEngine.UI.Text> ();
		typeValue = this.FindChild ("TextTypeValue").GetComponent<UnityEngine.UI.Text> ();
		captureBuildingsValue = this.FindChild ("TextCaptureBuildingsValue").GetComponent<UnityEngine.UI.Text> ();
		this.attackStrengthArray = new UnityEngine.UI.Text[(int)BattleUnitAttribute.Type.Max];
		this.attackStrengthArray[0] = this.FindChild ("TextAttackStrengthInfantryValue").GetComponent<UnityEngine.UI.Text> ();
		this.attackStrengthArray[1] = this.FindChild ("TextAttackStrengthArmoredVehicleValue").GetComponent<UnityEngine.UI.Text> ();
		this.attackStrengthArray[2] = this.FindChild ("TextAttackStrengthTankValue").GetComponent<UnityEngine.UI.Text> ();
		this.attackStrengthArray[3] = this.FindChild ("TextAttackStrengthAntiAircraftValue").GetComponent<UnityEngine.UI.Text> ();
		this.attackStrengthArray[4] = this.FindChild ("TextAttackStrengthArtilleryValue").GetComponent<UnityEngine.UI.Text> ();
		this.attackStrengthArray[5] = this.FindChild ("TextAttackStrengthAircraftValue").GetComponent<UnityEngine.UI.Text> ();

		this.defenseValue = this.FindChild ("TextDefenseStrengthValue").GetComponent<UnityEngine.UI.Text> ();

		// Indexed by BattleFieldTile.PlantType in the same way, so slot i holds the Yes/No for
		// plant type i.
		this.productionArray = new UnityEngine.UI.Text[(int)BattleFieldTile.PlantType.Max];
		this.productionArray [0] = this.FindChild ("TextProductionBaseValue").GetComponent<UnityEngine.UI.Text> ();
		this.productionArray [1] = this.FindChild ("TextProductionCityValue").GetComponent<UnityEngine.UI.Text> ();
		this.productionArray [2] = this.FindChild ("TextProductionFactoryValue").GetComponent<UnityEngine.UI.Text> ();
		this.productionArray [3] = this.FindChild ("TextProductionAirportValue").GetComponent<UnityEngine.UI.Text> ();
		RectTransform terrainsTextListAttack = this.FindChild ("TextTerrainsAttack").GetComponent<RectTransform> ();
		this.terrainsValueAttackArray= new UnityEngine.UI.Text[(int)BattleFieldTile.Type.Max];
		// Children are found by a name plus index: index 3 looks for TextTerrainsValueAttack3. The
		// layout therefore needs one child per terrain type from 0 up to Type.Max minus one, or
		// OnAwake stops with an exception.
		for (int i = 0; i < (int)BattleFieldTile.Type.Max; i++) {
			this.terrainsValueAttackArray [i] = terrainsTextListAttack.FindChild ("TextTerrainsValueAttack" + i.ToString()).GetComponent<UnityEngine.UI.Text>();
		}
		RectTransform terrainsTextListMobility = this.FindChild ("TextTerrainsMobility").GetComponent<RectTransform> ();
		this.terrainsValueMobilityArray= new UnityEngine.UI.Text[(int)BattleFieldTile.Type.Max];
		for (int i = 0; i < (int)BattleFieldTile.Type.Max; i++) {
			this.terrainsValueMobilityArray [i] = terrainsTextListMobility.FindChild ("TextTerrainsValueMobility" + i.ToString()).GetComponent<UnityEngine.UI.Text>();
		}
		RectTransform terrainsTextListDefense = this.FindChild ("TextTerrainsDefense").GetComponent<RectTransform> ();
		this.terrainsValueDefenseArray= new UnityEngine.UI.Text[(int)BattleFieldTile.Type.Max];
		for (int i = 0; i < (int)BattleFieldTile.Type.Max; i++) {
			this.terrainsValueDefenseArray [i] = this.FindChild("TextTerrainsValueDefense" + i.ToString()).GetComponent<UnityEngine.UI.Text>();
		}
		// The card starts hidden; Close only moves it off-screen and clears opened.
		this.Close ();
	}
	protected override void OnStart ()
	{
		base.OnStart ();
	}
	protected override void  OnUpdate ()
	{
		base.OnUpdate ();
		// Runs every frame while open, so the size follows changes in screen height and banner
		// height.
		if (opened) {
			RectTransform cardRectTransform = this.GetComponent<RectTransform> ();
			RectTransform scrollViewRectTransform = this.transform.FindChild ("Scroll View").GetComponent<RectTransform>();
			float height;
			// The target height is 60% of screen height in ScenePlay and 50% elsewhere, converted
			// by LocalSizeHeight, and the banner height is then subtracted. The scroll view is
			// kept 100 units shorter than the card. For example, a 1000 px screen in ScenePlay
			// gives a 600 px target before conversion.
			if (SceneManager.GetActiveScene ().name.Equals ("ScenePlay")) {
				height = cardRectTransform.LocalSizeHeight (Screen.height * 0.6f);
			} else {
				height = cardRectTransform.LocalSizeHeight (Screen.height * 0.5f);
			}
			cardRectTransform.sizeDelta = XVector2Helper.Create (cardRectTransform.sizeDelta.x, height - XSingleton<XAdmobBanner>.Instance.BannerSizeHeight (cardRectTransform));
			scrollViewRectTransform.sizeDelta = XVector2Helper.Create (scrollViewRectTransform.sizeDelta.x, cardRectTransform.sizeDelta.y - 100f);
		}

	}

	public void Open(Vector2 position, BattleUnitController battleUnitController){
		this.Open (position, battleUnitController.attribute);
	}

	/// <summary>
	/// Open can be called while the card is already open, to switch units. The scroll view jumps to
	/// the top only when the card was closed, so switching units keeps the current scroll position.
	/// </summary>
	public void Open(Vector2 position, BattleUnitAttribute battleUnitAttribute){
		if( this.opened == false ){
			this.scrollRect.verticalNormalizedPosition = 1f;
		}
		this.rectTransform.anchoredPosition = position;
		this.battleUnitAttribute = battleUnitAttribute;
		this.Active (true);
		// Every Open calls UpdateData, so the texts always match the attribute passed last.
		this.UpdateData ();
		this.opened = true;
	}
	public bool Opened(){
		return this.opened;
	}
	public void Close(){
		this.opened = false;
		// The card is moved a hundred screen widths to the left instead of being deactivated. Open
		// brings it back by setting anchoredPosition again.
		this.rectTransform.anchoredPosition = XVector2Helper.Create (- XDeviceInfo.ScreenSizeScreenCoordinate ().x * 100, 0);
	}


	private void UpdateData(){
		this.unitNameValue.text = battleUnitAttribute.unitName;
		this.costValue.text = battleUnitAttribute.price.ToString ();
		this.rangeAttackValue.text = battleUnitAttribute.attackRange.ToString ();
		this.mobilityValue.text = battleUnitAttribute.mobility.ToString ();
		// Only the listed types set a label; any other value leaves the previous text in place.
		switch(battleUnitAttribute.type){
		case BattleUnitAttribute.Type.Infantry:
			this.typeValue.text = "Infantry";
			break;
		case BattleUnitAttribute.Type.ArmoredVehicle:
			this.typeValue.text = "Armored Vehicle";
			break;
		case BattleUnitAttribute.Type.Tank:
			this.typeValue.text = "Tank";
			break;
		case BattleUnitAttribute.Type.AntiAircraftArtillery:
			this.typeValue.text = "Anti-aircraft";
			break;
		case BattleUnitAttribute.Type.Artillery:
			this.typeValue.text = "Artillery";
			break;
		case BattleUnitAttribute.Type.Aircraft:
			this.typeValue.text = "Aircraft";
			break;
		}
		if (battleUnitAttribute.captureBuilding) {
			this.captureBuildingsValue.text = "Yes";
		} else {
			this.captureBuildingsValue.text = "No";
		}
		// Attack values are read in BattleUnitAttribute.Type order, one per slot of
		// attackStrengthArray.
		for (int i = 0; i < (int)BattleUnitAttribute.Type.Max; i++) {
			this.attackStrengthArray [i].text = battleUnitAttribute.attack.GetValue ((BattleUnitAttribute.Type)i).ToString ();
		}
		this.defenseValue.text = this.battleUnitAttribute.defense.ToString ();

		for (int i = 0; i < (int)BattleFieldTile.PlantType.Max; i++) {
			if (battleUnitAttribute.buildPlant.GetValue ((BattleFieldTile.PlantType)i)) {
				this.productionArray [i].text = "Yes";
			} else {
				this.productionArray [i].text = "No";
			}
		}
		// A terrain's mobility cost is shown only when it is positive; zero or a negative value
		// leaves the cell blank. The path finders treat a negative cost as impassable.
		for (int i = 0; i < (int)BattleFieldTile.Type.Max; i++) {
			if (battleUnitAttribute.consumeMobility.GetValue ((BattleFieldTile.Type)i) > 0) {
				this.terrainsValueMobilityArray [i].text = battleUnitAttribute.consumeMobility.GetValue ((BattleFieldTile.Type)i).ToString ();
			} else {
				this.terrainsValueMobilityArray [i].text = null;
			}
		}		
		// Attack modifiers show their sign: 2 becomes "+2", -1 stays "-1" through ToString, and 0
		// leaves the cell blank.
		for (int i = 0; i < (int)BattleFieldTile.Type.Max; i++) {
			if (battleUnitAttribute.additionalAttack.GetValue ((BattleFieldTile.Type)i) != 0) {
				if(battleUnitAttribute.additionalAttack.GetValue ((BattleFieldTile.Type)i) > 0){
					this.terrainsValueAttackArray [i].text = "+" + battleUnitAttribute.additionalAttack.GetValue ((BattleFieldTile.Type)i).ToString ();
				}else{
					this.terrainsValueAttackArray [i].text = battleUnitAttribute.additionalAttack.GetValue ((BattleFieldTile.Type)i).ToString ();
				}
			} else {
				this.terrainsValueAttackArray [i].text = null;
			}
		}		
		// Defense modifiers use the same format as attack modifiers.
		for (int i = 0; i < (int)BattleFieldTile.Type.Max; i++) {
			if (battleUnitAttribute.additionalDefense.GetValue ((BattleFieldTile.Type)i) != 0) {
				if(battleUnitAttribute.additionalDefense.GetValue ((BattleFieldTile.Type)i) > 0){
					this.terrainsValueDefenseArray [i].text = "+" + battleUnitAttribute.additionalDefense.GetValue ((BattleFieldTile.Type)i).ToString ();
				}else{
					this.terrainsValueDefenseArray [i].text = battleUnitAttribute.additionalDefense.GetValue ((BattleFieldTile.Type)i).ToString ();
				}
			} else {
				this.terrainsValueDefenseArray [i].text = null;
			}
		}		

	}
}
