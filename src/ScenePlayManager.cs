/*
 * Runs the play scene. OnStart loads the map from the develop file, the chosen map or the
 * autosave, registers as listener with map, units and AI, places nation flags and opens the first
 * turn. Taps and command buttons drive a state machine in which SetState closes the old state's
 * cards and cursors before opening the new state's. The waitingCallback flag blocks input while a
 * path search, capture card or AI turn is pending, and the matching callback clears it. Ending the
 * turn saves, backs up the camera and hands play to the AI until AIManagerFinished returns
 * control.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenePlayManager : XMonoObject, IAIManager, IBattleUnitController, IBattleUnitPathFinder, ICaptureInfoCardManager, ILoadingAnimationController, IMapController, IXEventListener
{
    /// <summary>
    /// Normal is idle; Production has a building selected; SelectBattleUnitAction has a unit
    /// selected before moving; SelectBattleUnitActionSecond follows a move and allows only attack,
    /// capture or stay; ShowBattleUnitMove waits for the path search;
    /// WaitingBattleUnitAnimationOver covers an attack, and SetState opens nothing for it.
    /// </summary>
    public enum State
    {
        Normal, Production, SelectBattleUnitAction, SelectBattleUnitActionSecond, BattleUnitInfo, ShowBattleUnitMove, WaitingBattleUnitAnimationOver
    }

    public static ScenePlayManager Current;

    /// <summary>
    /// Set to Map0001.map in OnAwake and loaded only when playSource is Develop.
    /// </summary>
    public static string MapFileName;

    State state;

    /// <summary>
    /// Tile the unit or building stood on when selected; a move does not update it, so going back
    /// from SelectBattleUnitActionSecond can return the unit to it.
    /// </summary>
    TileController tileToCommand;

    TileController tileDestination;

    /// <summary>
    /// Null outside a unit selection; SetState(Normal) and the capture card's close clear it, and
    /// OnButtonTurnoverClicked treats non-null as an open selection.
    /// </summary>
    BattleUnitController battleUnitToCommand;

    BattleUnitController battleUnitTarget;

    /// <summary>
    /// Filled on entering SelectBattleUnitAction; SelectBattleUnitActionSecond recomputes the two
    /// attack lists from the unit's new tile and leaves the move list as it was.
    /// </summary>
    List<TileController> movePossibleTileList;
    List<TileController> attackPossibleTileList;
    List<BattleUnitController> attackPossibleBattleUnitList;

    /// <summary>
    /// True from AIBegins until AIManagerFinished; only the turn-over button checks it.
    /// </summary>
    bool isAIPlaying;

    /// <summary>
    /// While true, TileClicked and OnButtonClicked return at once, OnButtonTurnoverClicked does
    /// nothing and BackToPreviousState only opens the back-to-menu popup.
    /// </summary>
    bool waitingCallback;

    public ScenePlayManager()
    {

    }

    protected override void OnAwake()
    {
        base.OnAwake();

        MapFileName = "Map0001.map";

        Current = this;
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Develop forces the human to colour index 0 and applies develop settings before loading;
        // LoadGame restores the autosave instead of loading a map file.
        if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.Develop)
        {
            XSingletonMonoObject<MapSettingManager>.Instance.humanPlayerColorIndex = 0;
            XSingletonMonoObject<MapSettingManager>.Instance.SetForDevelop();
            MapController.Current.LoadMap(ScenePlayManager.MapFileName);
        }
        else if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.NewGame)
        {
            MapController.Current.LoadMap(XSingletonMonoObject<MapSettingManager>.Instance.mapFileName);
        }
        else if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.LoadGame)
        {
            XSingletonMonoObject<GameSaveDataManager>.Instance.AutoSaveFileLoad();
        }
        
        // These registrations and the flag placement run after the map or autosave is loaded, so
        // they work on the loaded map's nations.
        MapController.Current.RegisterEventListener(this);
        NationManager.Current.PrepareNationControllers();
        // Only nations still alive get a flag, placed on their headquarters tile.
        foreach (NationController nationController in NationManager.Current.nationControllerList)
            if (nationController.IsAlive())
                NationFlagManager.Current.Generate(nationController.headQuarters, nationController.nationAttribute.flag);
        BattleUnitManager.Current.RegisterEventListener(this);

        AIManager.Current.RegisterEventListener(this);

        isAIPlaying = false;
        waitingCallback = false;

        //턴오버 컨트롤러 초기화.
        if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.Develop
            || XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.NewGame)
            NationManager.Current.HumanNation().PrepareTurn(true, false);
        else
        {
            NationManager.Current.HumanNation().PrepareTurn(false, false);
        }

        MapCamera.Current.MaxZoom = XVector2Helper.Create(1.5f, 1.5f);

        // Only a loaded game skips fitting the camera zoom to its parent.
        if (XSingletonMonoObject<MapSettingManager>.Instance.playSource != MapSettingManager.PlaySource.LoadGame)
            MapCamera.Current.SetZoomFiilToParentTransform(true);

        // If the opening animation reports back, the Dummy tag matches nothing in
        // ILoadingAnimationControllerFinished, which acts only on MainMenu.
        LoadingAnimationController.Current.ShowOpenAnimation(this, "Dummy");
    }

    /// <summary>
    /// Entry point for map taps; the current state decides whether the tap selects, attacks, moves
    /// or backs out. States without a case, such as ShowBattleUnitMove and
    /// WaitingBattleUnitAnimationOver, ignore taps.
    /// </summary>
    public void TileClicked(TileController tileController)
    {
        if (waitingCallback) return;

        switch (GetState())
        {
            case State.Normal:
                {
                    // A unit takes precedence over a building on the same tile, so tapping a unit
                    // standing on a building selects the unit.
                    if (BattleUnitManager.Current.GetBattleUnit(tileController) != null)
                    {
                        tileToCommand = tileController;
                        battleUnitToCommand = tileToCommand.GetBattleUnitController();
                        SetState(State.SelectBattleUnitAction);
                    }
                    else if (TileResourceManager.IsBuilding(tileController))
                    {
                        tileToCommand = tileController;
                        SetState(State.Production);
                    }
                }
                break;

            case State.BattleUnitInfo:
                {
                    BackToPreviousState();
                }
                break;

            case State.Production:
                {
                    BackToPreviousState();
                }
                break;

            case State.SelectBattleUnitAction:
                {
                    // AI-owned units and units that have ended their turn can be inspected but not
                    // commanded, so any tap closes the selection.
                    if (battleUnitToCommand.GetNationController().player == NationController.Player.AI)
                    {
                        BackToPreviousState();
                        break;
                    }
                    else if (battleUnitToCommand.turnOver == true)
                    {
                        BackToPreviousState();
                        break;
                    }
                    else
                    {
                        // The attack check runs before the move check, so tapping a target unit
                        // attacks it even if its tile is also in the move list.
                        if (attackPossibleBattleUnitList.Contains(tileController.GetBattleUnitController()) == true)
                        {
                            battleUnitTarget = tileController.GetBattleUnitController();
                            battleUnitToCommand.Attack(battleUnitTarget);
                            // Re-registering routes this attack's completion to
                            // IBattleUnitController_AttackFinished here.
                            battleUnitToCommand.RemoveEventListener();
                            battleUnitToCommand.RegisterEventListener(this);
                            SelectCursorManager.Current.Close();
                            ScenePlayBuildingCommandCardController.Current.Close();
                            // SetState has no case for this state, so only the selection's cards
                            // and cursors close, and taps are ignored until AttackFinished moves
                            // to Normal.
                            SetState(State.WaitingBattleUnitAnimationOver);
                        }
                        else if (movePossibleTileList.Contains(tileController) == true)
                        {
                            tileDestination = tileController;
                            SetState(State.ShowBattleUnitMove);
                        }
                        else
                        {
                            BackToPreviousState();
                        }
                    }
                }
                break;

            // After a move only attacks are allowed; any other tap goes back to
            // SelectBattleUnitAction, which puts the unit back on tileToCommand.
            case State.SelectBattleUnitActionSecond:
                {
                    if (attackPossibleBattleUnitList.Contains(tileController.GetBattleUnitController()) == false)
                    {
                        BackToPreviousState();
                        break;
                    }
                    else
                    {
                        if (attackPossibleBattleUnitList.Contains(tileController.GetBattleUnitController()) == true)
                        {
                            battleUnitTarget = tileController.GetBattleUnitController();

                            battleUnitToCommand.Attack(battleUnitTarget);
                            battleUnitToCommand.RemoveEventListener();
                            battleUnitToCommand.RegisterEventListener(this);
                            SelectCursorManager.Current.Close();
                            ScenePlayBuildingCommandCardController.Current.Close();
                            SetState(State.WaitingBattleUnitAnimationOver);
                        }
                    }
                }
                break;
        }
    }

    public void OnButtonClicked(ScenePlayButtonController.Identifier identifier)
    {
        if (waitingCallback) return;

        switch (identifier)
        {
            case ScenePlayButtonController.Identifier.Capture:
                {
                    // Whether the unit stands on a headquarters, and which nation owns it, is read
                    // before CaptureBuilding runs.
                    bool headQuarterCapture = false;
                    NationAttibute nationAttribute = null;

                    if (battleUnitToCommand.TileController().IsHeadQuarters() == true)
                    {
                        headQuarterCapture = true;
                        nationAttribute = battleUnitToCommand.TileController().GetNationController().nationAttribute;
                    }

                    battleUnitToCommand.GetNationController().CaptureBuilding(battleUnitToCommand.TileController());
                    battleUnitToCommand.SetTurnOverState(true);

                    // A human win opens the victory card in place of the capture message.
                    if (NationManager.Current.HumanWin())
                        CaptureInfoCardManager.Current.OpenVictoryCard();
                    else if (headQuarterCapture == true)
                        CaptureInfoCardManager.Current.Open(battleUnitToCommand.GetNationController().nationAttribute, "You have destroyed " + nationAttribute.nationName + "!", this);
                    else
                        CaptureInfoCardManager.Current.Open(battleUnitToCommand.GetNationController().nationAttribute, "You have captured the enemy building!", this);

                    // State returns to Normal first, then input is blocked until
                    // ICaptureInfoCardManager_Closed.
                    SetState(State.Normal);

                    waitingCallback = true;
                }
                break;

            case ScenePlayButtonController.Identifier.Back:
                {
                    BackToPreviousState();
                }
                break;

            case ScenePlayButtonController.Identifier.Produce:
                {
                    NationController nationController = NationInfocardController.Current.GetNationController();

                    // Production happens only when funds cover the selected unit's price;
                    // otherwise the press does nothing.
                    if (nationController.funds >= NationInfocardController.Current.SelectedBattleUnitAttribute().price)
                    {
                        nationController.ProduceBattleUnit(ScenePlayBuildingCommandCardController.Current.selectedTile, NationInfocardController.Current.SelectedBattleUnitAttribute(), true);
                        // Reuses the Back handling, which takes Production back to Normal and
                        // closes its cards.
                        OnButtonClicked(ScenePlayButtonController.Identifier.Back);
                    }
                }
                break;

            case ScenePlayButtonController.Identifier.BattleUnitInfo:
                {
                    SetState(State.BattleUnitInfo);
                }
                break;

            case ScenePlayButtonController.Identifier.Stay:
                {
                    // Ends the moved unit's turn where it stands.
                    battleUnitToCommand.SetTurnOverState(true);

                    SetState(State.Normal);
                }
                break;
        }
    }

    /// <summary>
    /// Steps one level back: BattleUnitInfo and SelectBattleUnitActionSecond return to
    /// SelectBattleUnitAction, SelectBattleUnitAction and Production return to Normal, while
    /// Normal, ShowBattleUnitMove or any pending callback open the back-to-menu popup.
    /// WaitingBattleUnitAnimationOver does nothing.
    /// </summary>
    void BackToPreviousState()
    {
        if (waitingCallback == true)
        {
            OnButtonOptionClicked();
            return;
        }

        switch (GetState())
        {
            case State.Normal:
                {
                    OnButtonOptionClicked();
                }
                break;

            case State.BattleUnitInfo:
                {
                    SetState(State.SelectBattleUnitAction);
                }
                break;

            case State.SelectBattleUnitAction:
                {
                    SetState(State.Normal);
                }
                break;

            case State.SelectBattleUnitActionSecond:
                {
                    SetState(State.SelectBattleUnitAction);
                }
                break;

            case State.Production:
                {
                    SetState(State.Normal);
                }
                break;

            case State.ShowBattleUnitMove:
                {
                    OnButtonOptionClicked();

                }
                break;
        }
    }

    /// <summary>
    /// Two passes: the first switch closes what the old state opened, using both the old state and
    /// newState, then state is updated and the second switch opens the new state's cards and
    /// cursors. Closing before opening matters because states share the same command card and
    /// cursor manager.
    /// </summary>
    public void SetState(State newState)
    {
        switch (state)
        {
            case State.Normal:
                {
                }
                break;

            case State.Production:
                {
                    ScenePlayBuildingCommandCardController.Current.Close();
                    NationInfocardController.Current.Close();
                    SelectCursorManager.Current.Close();
                }
                break;

            case State.SelectBattleUnitAction:
                {
                    ScenePlayBuildingCommandCardController.Current.Close();
                    SelectCursorManager.Current.Close();
                }
                break;

            case State.SelectBattleUnitActionSecond:
                {
                    ScenePlayBuildingCommandCardController.Current.Close();
                    SelectCursorManager.Current.Close();

                    // Going back from the post-move state reassigns the unit to tileToCommand, the
                    // tile it was selected on.
                    if (newState == State.SelectBattleUnitAction)
                        battleUnitToCommand.SetTileController(tileToCommand);
                }
                break;

            case State.BattleUnitInfo:
                {
                    ScenePlayBuildingCommandCardController.Current.Close();
                    BattleUnitInfoCardController.Current.Close();
                }
                break;
        }

        state = newState;

        switch (newState)
        {
            case State.Normal:
                {
                    // Clearing the commanded unit marks that no unit is selected.
                    battleUnitToCommand = null;
                }
                break;

            case State.Production:
                {
                    SelectCursorManager.Current.Generate(SelectCursorManager.Type.Selected, tileToCommand);

                    // A building with no owner shows the human nation's info card.
                    if (tileToCommand.GetNationController() == null)
                        NationInfocardController.Current.Open(XVector2Helper.Create(0.0f, 0.0f), NationManager.Current.HumanNation().nationAttribute, NationManager.Current.HumanNation().colorIdentifier, tileToCommand);
                    else
                        NationInfocardController.Current.Open(XVector2Helper.Create(0.0f, 0.0f), NationManager.Current.GetNationController(tileToCommand).nationAttribute, NationManager.Current.GetNationController(tileToCommand).colorIdentifier, tileToCommand);

                    // Produce is offered only for buildings owned by a nation that is not AI;
                    // neutral and AI buildings get Back alone.
                    if (tileToCommand.GetNationController() == null
                        || tileToCommand.GetNationController().IsPlayerAI())
                        ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0.0f, 0.0f), tileToCommand, ScenePlayButtonController.Identifier.Back);
                    else
                        ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0.0f, 0.0f), tileToCommand, ScenePlayButtonController.Identifier.Back, ScenePlayButtonController.Identifier.Produce);
                }
                break;

            case State.SelectBattleUnitAction:
                {
                    SelectCursorManager.Current.Generate(SelectCursorManager.Type.Selected, tileToCommand);
                    ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0.0f, 0.0f), tileToCommand, ScenePlayButtonController.Identifier.Back, ScenePlayButtonController.Identifier.BattleUnitInfo);

                    // All three lists come from the unit on tileToCommand.
                    movePossibleTileList = BattleUnitManager.Current.GetBattleUnit(tileToCommand).GetTileMovePossible();
                    attackPossibleTileList = BattleUnitManager.Current.GetBattleUnit(tileToCommand).GetTileAttackPossibleDestination(false);
                    attackPossibleBattleUnitList = tileToCommand.GetBattleUnitController().GetBattleUnitAttackPossible();

                    SelectCursorManager.Current.Generate(SelectCursorManager.Type.MovePossible, movePossibleTileList);
                    SelectCursorManager.Current.Generate(SelectCursorManager.Type.AttackPossible, attackPossibleTileList);
                    SelectCursorManager.Current.Generate(SelectCursorManager.Type.AttackTarget, attackPossibleBattleUnitList);

                    // Capture is appended when the unit can take the tile it stands on.
                    if (tileToCommand.GetBattleUnitController().CapturePossibleCurrentTile() == true)
                        ScenePlayBuildingCommandCardController.Current.Add(ScenePlayButtonController.Identifier.Capture);
                }
                break;


            case State.SelectBattleUnitActionSecond:
                {
                    // The cursor marks the unit's tile after the move, while the command card is
                    // still opened for tileToCommand.
                    SelectCursorManager.Current.Generate(SelectCursorManager.Type.Selected, battleUnitToCommand.TileController());

                    attackPossibleTileList = battleUnitToCommand.GetTileAttackPossibleDestination(false);
                    attackPossibleBattleUnitList = battleUnitToCommand.GetBattleUnitAttackPossible();

                    SelectCursorManager.Current.Generate(SelectCursorManager.Type.AttackPossible, attackPossibleTileList);
                    SelectCursorManager.Current.Generate(SelectCursorManager.Type.AttackTarget, attackPossibleBattleUnitList);

                    ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0.0f, 0.0f), tileToCommand, ScenePlayButtonController.Identifier.Back);

                    // Exactly one of Capture or Stay is added, so a moved unit always has a way to
                    // end its turn besides attacking.
                    if (battleUnitToCommand.CapturePossibleCurrentTile() == true)
                        ScenePlayBuildingCommandCardController.Current.Add(ScenePlayButtonController.Identifier.Capture);
                    else
                        ScenePlayBuildingCommandCardController.Current.Add(ScenePlayButtonController.Identifier.Stay);
                }
                break;

            case State.BattleUnitInfo:
                {
                    BattleUnitInfoCardController.Current.Open(XVector2Helper.Create(0.0f, 0.0f), tileToCommand.GetBattleUnitController());
                    ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0.0f, 0.0f), tileToCommand, ScenePlayButtonController.Identifier.Back);
                }
                break;

            case State.ShowBattleUnitMove:
                {
                    // Input stays blocked until FindPathFinished, which this object receives as
                    // the path finder's callback.
                    waitingCallback = true;

                    XSingleton<BattleUnitPathFinder>.Instance.FindPath(this, tileToCommand.GetBattleUnitController(), tileDestination, false, false);
                }
                break;
        }

        // Looked up by name on every state change; the option button is hidden while any command
        // card is open.
        if (ScenePlayBuildingCommandCardController.Current.Opened() == true)
            GameObject.Find("ButtonOption").GetComponent<ScenePlayButtonOptionController>().Close();
        else
            GameObject.Find("ButtonOption").GetComponent<ScenePlayButtonOptionController>().Open();
    }

    public State GetState()
    {
        return state;
    }

    public void IBattleUnitController_MoveFinished(BattleUnitController battleUnitController)
    {
        // A finished move leads to the post-move state, whose attack lists are computed from the
        // unit's new tile.
        SetState(State.SelectBattleUnitActionSecond);
    }

    /// <summary>
    /// Handles both an attack and its counterattack. If the attacker finished and its target is not
    /// dead, has amount above zero and can reach the attacker, the attacker's turn ends and the
    /// target strikes back, registering this object so its finish comes back here. When that
    /// counterattack finishes, the second branch ends the target's turn and returns to Normal. Any
    /// other finish ends the unit's turn and returns to Normal; an exception is logged and also
    /// returns to Normal.
    /// </summary>
    public void IBattleUnitController_AttackFinished(BattleUnitController battleUnitController)
    {
        battleUnitController.RemoveEventListener(this);

        try
        {
            if (battleUnitController == battleUnitToCommand && battleUnitTarget.state != BattleUnitController.State.Dead && battleUnitTarget.amount > 0 && battleUnitTarget.GetBattleUnitAttackPossible().Contains(battleUnitController) == true)
            {
                battleUnitToCommand.SetTurnOverState(true);

                if (battleUnitTarget.GetBattleUnitAttackPossible().Contains(battleUnitController) == true)
                {
                    battleUnitTarget.Attack(battleUnitToCommand);
                    battleUnitTarget.RemoveEventListener();
                    battleUnitTarget.RegisterEventListener(this);
                }
                
            }
            else if (battleUnitController == battleUnitTarget)
            {
                battleUnitController.SetTurnOverState(true);

                SetState(State.Normal);
            }
            else
            {
                battleUnitController.SetTurnOverState(true);

                SetState(State.Normal);
            }
        }
        catch (System.Exception exception)
        {
            Debug.LogException(exception);
            SetState(State.Normal);
        }
    }

    /// <summary>
    /// Hides the option and turn-over buttons, starts the blinking AI indicator and blocks input
    /// before handing control to AIManager.
    /// </summary>
    public void AIBegins()
    {
        GameObject.Find("ButtonOption").GetComponent<ScenePlayButtonOptionController>().Close();
        GameObject.Find("ButtonTurnOver").GetComponent<ScenePlayButtonTurnOverController>().Close();

        ScenePlayDisplayAIProcessing.Current.Open();

        isAIPlaying = true;
        waitingCallback = true;

        AIManager.Current.AIBegins();
    }

    public void OnButtonOptionClicked()
    {
        ScenePlayPopupBackToMainMenuController.Current.Open();
    }

    /// <summary>
    /// Ignored during callbacks or AI play. With a unit selected or an info card open, it acts as
    /// Back instead of ending the turn.
    /// </summary>
    public void OnButtonTurnoverClicked()
    {
        if (waitingCallback == true)
            return;

        if (isAIPlaying == true)
            return;

        if (battleUnitToCommand != null)
        {
            BackToPreviousState();
            return;
        }

        if (NationInfocardController.Current.Opened() == true || BattleUnitInfoCardController.Current.Opened() == true)
        {
            BackToPreviousState();
            return;
        }

        // The autosave is written before the AI moves, and the camera is backed up for
        // AIManagerFinished to restore.
        XSingletonMonoObject<GameSaveDataManager>.Instance.AutoSaveFileSave();

        MapCamera.Current.CameraInfoBackup();

        AIBegins();

        // An interstitial ad is shown only when XAdmobInterstitial reports an idleTime of at least
        // 300 and no donation has been purchased.
        if (XSingleton<XAdmobInterstitial>.Instance.idleTime >= 300.0 && DonateStoreHelper.Purchased() == false)
            XSingleton<XAdmobInterstitial>.Instance.ShowAd();
    }

    /// <summary>
    /// Unblocks input; if HumanNation returns a nation, its turn is prepared and the buttons,
    /// camera and indicator are restored. When it returns null, AIBegins runs again at once and the
    /// UI stays hidden.
    /// </summary>
    public void AIManagerFinished()
    {
        isAIPlaying = false;
        waitingCallback = false;

        NationController nationController = NationManager.Current.HumanNation();

        if (nationController != null)
        {
            nationController.PrepareTurn(true, true);

            GameObject.Find("ButtonOption").GetComponent<ScenePlayButtonOptionController>().Open();
            GameObject.Find("ButtonTurnOver").GetComponent<ScenePlayButtonTurnOverController>().Open();

            ScenePlayDisplayAIProcessing.Current.Close();
            MapCamera.Current.CameraInfoRestore();
        }
        else
            AIBegins();
    }

    public void FindNodeListMovePossibleFinished(List<TileController> nodeList)
    {
    }

    public void FindPathFinished(List<TileController> pathList)
    {
        // The unit's listener is reset to this object so IBattleUnitController_MoveFinished
        // reaches it.
        tileToCommand.GetBattleUnitController().RemoveEventListener();
        tileToCommand.GetBattleUnitController().RegisterEventListener(this);
        tileToCommand.GetBattleUnitController().Move(pathList);

        // Input is unblocked here, but the state stays ShowBattleUnitMove, which ignores taps,
        // until the move finishes.
        waitingCallback = false;
    }

    public void FindPathFailed()
    {
    }

    public void ICaptureInfoCardManager_Closed()
    {
        waitingCallback = false;
        // Clearing the unit after the card closes means the turn-over button no longer treats it
        // as selected.
        battleUnitToCommand = null;
    }

    protected override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();

        // The device back button follows the same one-level-back rules.
        BackToPreviousState();
    }

    public void ILoadingAnimationControllerFinished(object userData)
    {
        // userData must be a string; only MainMenu, sent by the back-to-menu popup, leads to a
        // scene change.
        string type = (string)userData;

        if (type.Equals("MainMenu"))
        {
            SceneManager.LoadScene("SceneMainMenu");
            // Re-enables the UpdateValid flag the popup turned off.
            XSingleton<XMonoObjectManager>.Instance.UpdateValid(true);
        }
    }
}
