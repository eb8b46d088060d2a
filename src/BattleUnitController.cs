/*
 * Drives one battle unit on the map UI: its stats and position, a per-frame state machine that
 * animates waiting, moving, attacking and taking damage, and queries used to plan moves and
 * attacks. OnAwake caches the child UI parts and attaches an AI component, so it must run before
 * Initialize or ReadFrom, which place the unit and reset its count. Move or Attack starts an
 * action and OnUpdate finishes it, firing MoveFinished or AttackFinished to IBattleUnitController
 * listeners. Attack puts the target in Damage, and the attacker waits for the target to leave that
 * state or be removed. Range queries go through the shared move and attack tile finders.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class BattleUnitController : XMonoObject, IXMemoryStream {
	/// <summary>
	/// Written first by WriteTo so saved data carries its format number.
	/// </summary>
	private static int Version = 1;
	public BattleUnitResourceManager.UnitGraphicIdentifier graphicUnitIdentifier;
	public BattleUnitAttribute attribute;
	public int battleUnitAttributeIdentifier;
	public int nationIdentifier;
	public int graphicColorIdentifier;
	public XVector2Int tilePosition;
	public int amount;
	public bool turnOver;

	/// <summary>
	/// Only changed inside this class: Move, Attack and Damage set the active state, and OnUpdate
	/// returns it to Waiting or Dead.
	/// </summary>
	public State state { get; private set; }
	public RectTransform rectTransform { get; private set; }
	public AIBattleUnitController aiController { get; private set; }

	private Image unitImage;
	private float runTime;
	private Text textAmount;
	private Text textDamage;

	/// <summary>
	/// Path state for MoveAnimation, set by Move: movePathStep is the index of the last tile
	/// reached and movePathRuntime the time spent toward the next one.
	/// </summary>
	private List<TileController> movePathList;
	private int movePathStep;
	private float movePathRuntime;

	/// <summary>
	/// Kept so the Attack state can watch whether the target is still in Damage or has been
	/// removed.
	/// </summary>
	private BattleUnitController attackTarget;

	public enum State {
		Waiting = 0,
		Finished = 1,
		MoveAnimation = 2,
		Attack = 3,
		Damage = 4,
		Dead = 5,
	}

	/// <summary>
	/// The field order here is the format; ReadFrom must read the same six values in the same
	/// order.
	/// </summary>
	public void WriteTo (XMemoryStream memoryStream) {
		memoryStream.Write (Version);
		memoryStream.Write (GetNationController ().nationIdentifier);
		memoryStream.Write (attribute.identifier);
		memoryStream.Write (amount);
		memoryStream.Write (turnOver);
		tilePosition.WriteTo (memoryStream);
	}

	public void ReadFrom (XMemoryStream memoryStream) {
		int version = memoryStream.ReadInt ();
		int nationIdentifier = memoryStream.ReadInt ();
		int attributeIdentifier = memoryStream.ReadInt ();
		int amount = memoryStream.ReadInt ();
		bool turnOver = memoryStream.ReadBool ();
		XVector2Int tilePosition = memoryStream.ReadIXMemoryStreamInterface<XVector2Int> ();

		TileController tileController = MapController.Current.GetTile (tilePosition);
		// The attribute is looked up by identifier in the owning nation's attribute set, so
		// nations must exist before units are read.
		BattleUnitAttribute battleUnitAttribute = NationManager.Current.GetNationController (nationIdentifier).nationAttribute.GetBattleUnitAttribute (attributeIdentifier);

		// Initialize resets amount to maxUnitAmount, so the saved count and turn flag are applied
		// after it.
		Initialize (tileController, battleUnitAttribute, nationIdentifier);
		UpdateAmount (amount);
		SetTurnOverState (turnOver);
	}

	/// <summary>
	/// Requires OnAwake to have run, since rectTransform is cached there; the unit starts at full
	/// strength, and the manager reorders all units afterwards.
	/// </summary>
	public void Initialize (TileController tileController, BattleUnitAttribute battleUnitAttribute, int nationIdentifier) {
		attribute = battleUnitAttribute;
		this.nationIdentifier = nationIdentifier;
		battleUnitAttributeIdentifier = battleUnitAttribute.identifier;

		rectTransform.anchoredPosition = WorldPosition (tileController.tilePosition);
		rectTransform.localScale = XVector2Helper.Create (1.0f);
		graphicColorIdentifier = NationManager.Current.GetNationController (nationIdentifier).colorIdentifier;
		graphicUnitIdentifier = battleUnitAttribute.graphicIdentifier;
		tilePosition = tileController.tilePosition;
		UpdateAmount (battleUnitAttribute.maxUnitAmount);
		BattleUnitManager.Current.ReorderBattleUnits ();
	}

	protected override void OnAwake () {
		base.OnAwake ();
		rectTransform = GetComponent<RectTransform> ();
		unitImage = transform.FindChild ("UnitSprite").GetComponent<Image> ();
		runTime = 0.0f;
		graphicUnitIdentifier = BattleUnitResourceManager.UnitGraphicIdentifier.Infantry0;
		state = State.Waiting;
		textAmount = FindChild ("Amount").GetComponent<Text> ();
		textDamage = FindChild ("Damage").GetComponent<Text> ();

		textDamage.enabled = false;
		// New units start turned over, showing the static frame 4 until the flag is cleared.
		SetTurnOverState (true);

		// Each unit gets its own AI component linked back to this controller.
		aiController = gameObject.AddComponent<AIBattleUnitController> ();
		aiController.battleUnitController = this;
	}

	public static Vector2 WorldPosition (XVector2Int tilePosition) {
		// Takes the tile world position, shifts it back by half a tile, then moves it 2 units
		// along each axis.
		return MapController.TileWorldPosition (tilePosition.x, tilePosition.y) - MapController.TileSize () * 0.5f + XVector2Helper.Create (2.0f, 2.0f);
	}

	protected override void OnStart () {
		base.OnStart ();
		// Runs one update at once so the sprite is set before the first frame is drawn.
		OnUpdate ();
	}

	public void SetCameraFocus () { // 맵 밖으로 이탈할 경우, 맵을 다시 셋팅한다.
		Vector2 screenSize = XDeviceInfo.ScreenSizeScreenCoordinate ();
		Rect rect = rectTransform.RectScreenCoordinate ();
		// Refocuses the camera when the unit's screen rect, widened by twice its scaled size on
		// each side, touches or crosses a screen edge.
		if (rect.LeftBottom ().x - rectTransform.localScale.x * rectTransform.sizeDelta.x * 2.0f < 0 || 
			rect.RightTop ().x + rectTransform.localScale.x * rectTransform.sizeDelta.x * 2.0f >= screenSize.x ||
			rect.LeftBottom ().y - rectTransform.localScale.y * rectTransform.sizeDelta.y * 2.0f < 0 ||
			rect.RightTop ().y + rectTransform.localScale.y * rectTransform.sizeDelta.y * 2.0f >= screenSize.y) {
			MapCamera.Current.SetCameraFocus (GetComponent<RectTransform> ());
		}
	}

	protected override void OnUpdate () {
		base.OnUpdate ();
		this.runTime += Time.deltaTime;

		switch (state) {
		case State.Waiting :
			// Keeps runTime in [0, 1) so the blink cycle repeats: 2.3 seconds becomes 0.3.
			while (runTime >= 1.0f)
				runTime -= 1.0f;

			if (turnOver) {
				unitImage.sprite = BattleUnitResourceManager.Current.GetSprite (graphicColorIdentifier, graphicUnitIdentifier, 4);
			} else {
				// Alternates frames 0 and 1 every half second: runTime 0.7 gives (int)1.4 % 2 = 1.
				int imageIndex = (int) (runTime / 0.5f) % 2;
				unitImage.sprite = BattleUnitResourceManager.Current.GetSprite (graphicColorIdentifier, graphicUnitIdentifier, imageIndex);
			}
			break;
		case State.MoveAnimation :
			// The whole path takes 0.5 seconds whatever its length: a 5-tile path gives 0.125
			// seconds per tile.
			float moveRuntime = 0.5f / (movePathList.Count - 1);
			movePathRuntime += Time.deltaTime;
			int moveGraphicIndex = (int) (runTime / 0.5f) % 2;
			unitImage.sprite = BattleUnitResourceManager.Current.GetSprite (graphicColorIdentifier, graphicUnitIdentifier, moveGraphicIndex);

			while (movePathRuntime >= moveRuntime) { // 각각의 타일에 맞는 타이밍으로 좌표값을 이동.
				// Each pass moves past one tile and keeps the leftover time for interpolation, so
				// one long frame can pass several tiles.
				movePathRuntime -= moveRuntime;
				movePathStep++;

				if (movePathStep >= movePathList.Count) // 계산된 타이머 때문에 발생하는 버그를 방지.
					movePathStep = movePathList.Count - 1;

				rectTransform.anchoredPosition = WorldPosition (movePathList[movePathStep].tilePosition);
			}

			if (movePathStep >= movePathList.Count - 1) { // 끝까지 도달 후 대기 상태로 변경.
				state = State.Waiting;
				// The tile position is committed only here, so during the animation tilePosition
				// and TileController() still give the starting tile.
				SetTileController (movePathList.LastItem() );
				Call_IBattleUnitController_MoveFinished ();
				BattleUnitManager.Current.ReorderBattleUnits ();
			} else {
				Vector2 prevWorldPosition = WorldPosition (movePathList[movePathStep].tilePosition);
				Vector2 nextWorldPosition = WorldPosition (movePathList[movePathStep + 1].tilePosition);
				// ratio is the fraction of the current segment already covered, used to
				// interpolate linearly toward the next tile.
				float ratio = movePathRuntime / moveRuntime;

				rectTransform.anchoredPosition = prevWorldPosition * (1 - ratio) + nextWorldPosition * (ratio);
				LookAt (nextWorldPosition);
			}
			SetCameraFocus ();
			break;
		case State.Attack :
			// runTime gains deltaTime twice per frame in this state, so the 1.0 threshold is
			// reached after about half a second.
			this.runTime += Time.deltaTime;
			// Frame 2 for the first half of runTime, then frame 3, capped at 3.
			int attackGraphicIndex = (int) (runTime / 0.5f) + 2;
			if (attackGraphicIndex > 3)
				attackGraphicIndex = 3;

			if (runTime >= 1.0f) {
				// Finishes only once the target has been removed from the manager list or is out
				// of Damage, so the target's damage display ends first.
				if (! BattleUnitManager.Current.battleUnitControllerList.Contains (attackTarget) || attackTarget.state != State.Damage) {
					state = State.Waiting;
					textDamage.enabled = false;
					Call_IBattleUnitController_AttackFinished ();
				}
			}
			unitImage.sprite = BattleUnitResourceManager.Current.GetSprite (graphicColorIdentifier, graphicUnitIdentifier, attackGraphicIndex);
			break;
		case State.Damage :
			// runTime is also doubled here, so the damage number shows for about half a second.
			this.runTime += Time.deltaTime;
			int damageGraphicIndex = 3;

			unitImage.sprite = BattleUnitResourceManager.Current.GetSprite (graphicColorIdentifier, graphicUnitIdentifier, damageGraphicIndex);
			// The damage number rises at 60 units per second.
			textDamage.rectTransform.anchoredPosition = XVector2Helper.Create (textDamage.rectTransform.anchoredPosition.x, textDamage.rectTransform.anchoredPosition.y + Time.deltaTime * 60.0f);

			if (runTime >= 1.0f) {
				// Damage already subtracted the loss, so the unit either returns to Waiting with a
				// refreshed count label or, at zero, is removed from the manager and reported to
				// its nation.
				if (this.amount > 0) {
					state = State.Waiting;
					textDamage.enabled = false;
					UpdateAmount ();
				} else {
					state = State.Dead;
					BattleUnitManager.Current.DestroyBattleUnit (this);
					GetNationController ().Destoyed (this);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Sets the count and refreshes its label; the parameterless overload only refreshes the label.
	/// </summary>
	public void UpdateAmount (int amount) {
		this.amount = amount;
		UpdateAmount ();
	}

	public void UpdateAmount () {
		this.textAmount.text = amount.ToString ();
	}

	/// <summary>
	/// Index 0 is the starting tile; OnUpdate spreads the rest of the path over half a second, and
	/// the tile position changes only when the animation ends.
	/// </summary>
	public void Move (List<TileController> pathList) {
		state = State.MoveAnimation;
		this.movePathList = pathList;
		this.movePathStep = 0;
		this.movePathRuntime = 0.0f;
	}

	/// <summary>
	/// Looks the tile up from tilePosition on each call, so it reflects the last committed
	/// position.
	/// </summary>
	public TileController TileController () {
		return MapController.Current.GetTile (tilePosition);
	}

	/// <summary>
	/// Delegates to the tile, passing this unit's nation.
	/// </summary>
	public List<BattleUnitController> LinkedEnemyNationsBattleUnitList () {
		return TileController().LinkedEnemyNationsBattleUnitList (nationIdentifier); // 현재 BattleUnit 국가와 다를 경우.
	}

	public bool LinkedEnemyNationsBattleUnitExists (int currentNationIdentifier) {
		return TileController().LinkedEnemyNationsBattleUnitExists (nationIdentifier); // 현재 BattleUnit 국가와 다를 경우.
	}

	public List<TileController> GetTileMovePossible () {
		return XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible (this, false, false);
	}

	/// <summary>
	/// Range is measured from the unit's current tile; with onlyTilesWithEnemy false, every tile
	/// within attackRange is returned.
	/// </summary>
	public List<TileController> GetTileAttackPossibleDestination (bool onlyTilesWithEnemy) { // 한 턴 동안 공격 가능한 타일.
		List<TileController> result = XSingleton<BattleUnitAttackPossibleTileFinder>.Instance.FindTileAttackPossible (this);
		if (!onlyTilesWithEnemy)
			return result;

		return GetNationController().GetTilesWithEnemyBattleUnit (result);
	}

	public List<TileController> GetTileAttackPossibleDestination (TileController battleUnitTile, bool onlyTilesWithEnemy) { // 한 턴 동안 공격 가능한 타일.
		List<TileController> result = XSingleton<BattleUnitAttackPossibleTileFinder>.Instance.FindTileAttackPossible (this, battleUnitTile);
		if (!onlyTilesWithEnemy)
			return result;
		
		return GetNationController().GetTilesWithEnemyBattleUnit (result);
	}

	/// <summary>
	/// Enemies that can be attacked from the current tile or from any tile the unit can move to
	/// this turn.
	/// </summary>
	public List<BattleUnitController> GetEnemyBattleUnitAttackPossibleInCurrentTurn () {
		List<TileController> attackPossibleTileControllerList = GetTileAttackPossibleAfterMoveDestination (true);
		return GetNationController ().GetEnemyBattleUnits (attackPossibleTileControllerList);
	}

	/// <summary>
	/// Starts from the attack range of the current tile and adds the range from each reachable
	/// tile, skipping duplicates.
	/// </summary>
	public List<TileController> GetTileAttackPossibleAfterMoveDestination (bool onlyTilesWithEnemy) {
		List<TileController> moveDestinationTileList = XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible (this, false, false);
		List<TileController> result = GetTileAttackPossibleDestination (onlyTilesWithEnemy);

		foreach (TileController element in moveDestinationTileList) {
			result.AddIfDoesNotContain (GetTileAttackPossibleDestination (element, onlyTilesWithEnemy));
		}

		return result;
	}

	/// <summary>
	/// Returns the tiles the unit could attack from, not the targets: the current tile first if a
	/// target is in range, then each reachable tile that has one.
	/// </summary>
	public List<TileController> GetTileAttackPossibleAfterMoveSource (bool onlyTilesWithEnemy) {
		List<TileController> moveDestinationTileList = XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible (this, false, false);
		List<TileController> result = new List<TileController>();

		if (GetTileAttackPossibleDestination (onlyTilesWithEnemy).Count > 0) {
			result.Add( TileController () );
		}

		foreach (TileController element in moveDestinationTileList) {
			if (GetTileAttackPossibleDestination (element, onlyTilesWithEnemy).Count > 0) {
				result.Add( element );
			}
		}

		return result;
	}

	/// <summary>
	/// Checks range from the current tile only, without moving, and counts tiles whether or not a
	/// unit stands there.
	/// </summary>
	public bool AttackPossible (TileController targetTile) {
		List<TileController> tileList = GetTileAttackPossibleDestination (false);
		return tileList.Contains (targetTile);
	}

	public bool AttackPossible (BattleUnitController target) {
		return AttackPossible (target.TileController ());
	}

	/// <summary>
	/// attackerTempTile lets damage be evaluated as if the attacker stood on another tile, for its
	/// terrain bonus; the target's own tile and count are used.
	/// </summary>
	public int GetDamageTo (BattleUnitController target, TileController attackerTempTile) {
		return attribute.GetDamage (attribute, amount, attackerTempTile, target.attribute, target.amount, target.TileController ());
	}

	public float EvaulateAttackResult (TileController attackTile, BattleUnitController target, bool withAttackRange) {
		int damage = GetDamageTo (target, attackTile);
		// The counterattack uses the target's count after this attack's damage, against the
		// attacker's full current count.
		int counterAttackDamage = target.attribute.GetDamage (target.attribute, target.amount - damage, target.TileController (), attribute, amount, attackTile);

		// Both damages are valued as fractions of full strength times unit price: 8 damage to a
		// 10-unit target priced 1000 scores 800, 3 counter damage to a 10-unit attacker priced 700
		// costs 210, giving 590.
		float attackPoint = ((float) damage / target.attribute.maxUnitAmount) * target.attribute.price;
		float counterAttackPoint = ((float) counterAttackDamage / attribute.maxUnitAmount) * attribute.price;

		// With withAttackRange, the counter is dropped when the target cannot reach attackTile
		// from where it stands.
		if (withAttackRange && ! target.AttackPossible (attackTile)) {
			counterAttackDamage = 0;
			counterAttackPoint = 0.0f;
		}

		return attackPoint - counterAttackPoint;
	}

	public List<BattleUnitController> GetBattleUnitAttackPossible () {
		List<TileController> tileControllerList = GetTileAttackPossibleDestination (true);
		return GetNationController ().GetEnemyBattleUnits (tileControllerList);
	}

	/// <summary>
	/// Commits the logical tile and snaps the graphic to it.
	/// </summary>
	public void SetTileController (TileController tileController) {
		this.tilePosition = tileController.tilePosition;
		rectTransform.anchoredPosition = WorldPosition (tilePosition);
	}

	/// <summary>
	/// Clamps damage to the remaining count so amount never drops below zero: 3 units hit for 8
	/// shows 3 and leaves 0.
	/// </summary>
	public void Damage (int damageAmount) {
		this.state = State.Damage;
		this.runTime = 0.0f;
		if (damageAmount > amount)
			damageAmount = amount;
		amount -= damageAmount;

		textDamage.enabled = true;
		textDamage.text = damageAmount.ToString ();
		textDamage.rectTransform.anchoredPosition = XVector2Helper.Create (0.0f);
	}

	public override string ToString () {
		return "Battle unit at ".Append (tilePosition.ToString ());
	}

	/// <summary>
	/// Damage is computed from the attacker's current tile and applied to the target at once; the
	/// target's Damage call sets its own state and timer, while this unit animates in Attack until
	/// OnUpdate finishes it. No counterattack is made here.
	/// </summary>
	public void Attack (BattleUnitController target) {
		this.attackTarget = target;
		this.state = State.Attack;
		this.runTime = 0.0f;
		this.textDamage.enabled = false;
		target.Damage (GetDamageTo(target, TileController ()));
		LookAt (target);

		UpdateAmount ();
	}

	private void LookAt (BattleUnitController target) { // 주어진 타겟을 바라보고 있도록 설정한다.
		// Scale x 1 when the target is left of this unit, -1 otherwise, mirroring the sprite.
		if (target.rectTransform.anchoredPosition.x < this.rectTransform.anchoredPosition.x)
			this.unitImage.rectTransform.localScale = XVector2Helper.Create (1.0f, 1.0f);
		else
			this.unitImage.rectTransform.localScale = XVector2Helper.Create (-1.0f, 1.0f);
	}

	private void LookAt (Vector2 worldPosition) { // 주어진 타겟을 바라보고 있도록 설정한다.
		if (worldPosition.x < this.rectTransform.anchoredPosition.x)
			this.unitImage.rectTransform.localScale = XVector2Helper.Create (1.0f, 1.0f);
		else
			this.unitImage.rectTransform.localScale = XVector2Helper.Create (-1.0f, 1.0f);
	}

	private void Call_IBattleUnitController_MoveFinished () {
		// Each registered IBattleUnitController listener is told in turn.
		List<IBattleUnitController> listenrList = GetEventListener<IBattleUnitController> ();
		foreach (IBattleUnitController listener in listenrList) {
			listener.IBattleUnitController_MoveFinished (this);
		}
	}

	private void Call_IBattleUnitController_AttackFinished () {
		List<IBattleUnitController> listenrList = GetEventListener<IBattleUnitController> ();
		foreach (IBattleUnitController listener in listenrList) {
			listener.IBattleUnitController_AttackFinished (this);
		}
	}

	public bool CapturePossibleCurrentTile () {
		// True only for a capturing unit on a building whose nation identifier differs from this
		// unit's.
		if (attribute.captureBuilding && TileController ().IsBuilding() && TileController ().nationIdentifier != nationIdentifier)
			return true;
		return false;
	}

	public NationController GetNationController () {
		return NationManager.Current.GetNationController (nationIdentifier);
	}

	public void SetTurnOverState (bool flag) {
		turnOver = flag;
	}

	public bool CaptureBuildingPossible () {
		return attribute.captureBuilding;
	}

	/// <summary>
	/// True when the list below has at least one tile.
	/// </summary>
	public bool CapturePossibleBuildingInCurrentTurn (bool includeEmptyBuildings, bool ignoreSameNationBattleUnit, bool ignoreEnemyNationBattleUnit) {
		if (CapturePossibleBuildingListInCurrentTurn (includeEmptyBuildings, ignoreSameNationBattleUnit, ignoreEnemyNationBattleUnit).Count > 0)
			return true;
		return false;
	}

	/// <summary>
	/// Keeps reachable buildings owned by another nation; unowned buildings, whose nation
	/// controller is null, are kept only with includeEmptyBuildings. The two ignore flags go
	/// straight to the move finder.
	/// </summary>
	public List<TileController> CapturePossibleBuildingListInCurrentTurn (bool includeEmptyBuildings, bool ignoreSameNationBattleUnit, bool ignoreEnemyNationBattleUnit) {
		List<TileController> tileControllerList = XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible (this, ignoreSameNationBattleUnit, ignoreEnemyNationBattleUnit);
		List<TileController> result = new List<TileController> ();
		foreach (TileController element in tileControllerList) {
			if (element.IsBuilding() && element.GetNationController () != GetNationController ()) {
				if (includeEmptyBuildings || element.GetNationController () != null) {
					result.Add (element);
				}
			}
		}
		return result;
	}

}
