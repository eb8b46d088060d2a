/*
 * Assembles ScenePlay in code: a canvas with a full-screen map viewport, the resource holders and
 * managers with their sprite and prefab fields filled, the nations, the nation bar, buttons, cards
 * and popup, and last the loading curtain. Each handler is either bound to a component created
 * beside its button or, for the scene manager, looked up through ScenePlayManager.Current at click
 * time. Creation order sets hierarchy order, which is also the order Commands.OnScreen and Click
 * walk.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// ScenePlay as the engine would load it: the map under a full-screen viewport, the managers with
    /// their inspector fields, the cards and buttons wired to their handlers.
    /// </summary>
    public static class ScenePlay
    {
        public static void Build()
        {
            Transform canvas = Ui.Stretch("Canvas", null).transform;

            // The viewport takes the screen size at build time; the Map node inside it carries
            // both MapController and MapCamera.
            GameObject viewport = Ui.Corner("MapViewport", canvas, 0f, 0f, Screen.width, Screen.height);
            GameObject map = Ui.Corner("Map", viewport.transform, 0f, 0f, 100f, 100f);
            Ui.Corner("Tile", map.transform, 0f, 0f, 100f, 100f);
            map.AddComponent<MapController>();
            map.AddComponent<MapCamera>();

            TileResourceManager tileResourceManager = new GameObject("TileResourceManager").AddComponent<TileResourceManager>();
            tileResourceManager.tileSpriteArray = Sprites.Tiles();
            BattleUnitResourceManager battleUnitResourceManager = new GameObject("BattleUnitResourceManager").AddComponent<BattleUnitResourceManager>();
            // One unit sprite set per nation index 0 to 3, matching the four nations Nations.Build
            // makes.
            battleUnitResourceManager.spriteDataArray = new[] { Sprites.Units(0), Sprites.Units(1), Sprites.Units(2), Sprites.Units(3) };
            XLibraryResourceHoler resourceHolder = new GameObject("XLibraryResourceHoler").AddComponent<XLibraryResourceHoler>();
            resourceHolder.whiteImage = Sprites.White;
            resourceHolder.whiteLine = new Sprite("WhiteLine");

            // These managers are built as canvas nodes, while TileInputManager, NationManager,
            // ScenePlayManager and AIManager are plain root objects.
            BattleUnitManager battleUnitManager = Ui.Corner("BattleUnitManager", canvas, 0f, 0f, 100f, 100f).AddComponent<BattleUnitManager>();
            battleUnitManager.battleUnitPrefab = BattleUnitPrefab();
            SelectCursorManager selectCursorManager = Ui.Corner("SelectCursorManager", canvas, 0f, 0f, 100f, 100f).AddComponent<SelectCursorManager>();
            selectCursorManager.cursorSpriteSelectedArray = Sprites.Cursor("Selected");
            selectCursorManager.cursorSpriteMovePossibleArray = Sprites.Cursor("MovePossible");
            selectCursorManager.cursorSpriteAttackPossibleArray = Sprites.Cursor("AttackPossible");
            selectCursorManager.cursorSpriteAttackTargetArray = Sprites.Cursor("AttackTarget");
            Ui.Corner("NationFlagManager", canvas, 0f, 0f, 100f, 100f).AddComponent<NationFlagManager>();
            new GameObject("TileInputManager").AddComponent<TileInputManager>();

            GameObject nationManagerObject = new GameObject("NationManager");
            NationManager nationManager = nationManagerObject.AddComponent<NationManager>();
            // The nation attribute nodes are parented under the NationManager object itself.
            nationManager.nationAttributes = Nations.Build(nationManagerObject.transform);

            ScenePlayManager scenePlayManager = new GameObject("ScenePlayManager").AddComponent<ScenePlayManager>();
            new GameObject("AIManager").AddComponent<AIManager>();

            NationInfoUI(canvas);

            // The lambda reads ScenePlayManager.Current when clicked rather than holding an
            // instance.
            Button option = Ui.Button("ButtonOption", canvas, "Option", () => ScenePlayManager.Current.OnButtonOptionClicked(), 0f, 0f, 160f, 60f);
            // Option is anchored top right and Turn Over bottom right, both at offset 0.
            Ui.Anchor(option, 1f, 1f);
            option.gameObject.AddComponent<ScenePlayButtonOptionController>();
            Button turnOver = Ui.Button("ButtonTurnOver", canvas, "Turn Over", () => ScenePlayManager.Current.OnButtonTurnoverClicked(), 0f, 0f, 200f, 60f);
            Ui.Anchor(turnOver, 1f, 0f);
            turnOver.gameObject.AddComponent<ScenePlayButtonTurnOverController>();

            BattleUnitInfoCard.Build(canvas);
            NationInfocard(canvas);
            CommandCard(canvas);

            // Created with no handler because its manager must exist first; OnClicked is added
            // right after.
            Button captureCard = Ui.Button("CaptureInfoCard", canvas, "", null, 0f, 0f, 600f, 200f);
            CaptureInfoCardManager captureInfoCardManager = captureCard.gameObject.AddComponent<CaptureInfoCardManager>();
            captureCard.onClick.AddListener(captureInfoCardManager.OnClicked);

            Text aiProcessing = Ui.Text("DisplayAIProcessing", canvas, "AI processing...", 0f, 200f, 300f, 40f);
            aiProcessing.gameObject.AddComponent<Outline>();
            aiProcessing.gameObject.AddComponent<Outline>();
            aiProcessing.gameObject.AddComponent<ScenePlayDisplayAIProcessing>();

            GameObject popup = Ui.Image("PopupBackToMainMenu", canvas, 0f, 0f, 600f, 300f).gameObject;
            ScenePlayPopupBackToMainMenuController popupController = popup.AddComponent<ScenePlayPopupBackToMainMenuController>();
            Ui.Text("Text", popup.transform, "Back to the main menu?", 0f, 60f, 500f, 60f);
            // Yes and No go through the popup's own controller, created just above.
            Ui.Button("ButtonYes", popup.transform, "Yes", popupController.OnButtonYesClicked, -120f, -60f);
            Ui.Button("ButtonNo", popup.transform, "No", popupController.OnButtonNoClicked, 120f, -60f);

            // Built last, so the curtain is the canvas's final child and comes after everything
            // OnScreen walks.
            Scenes.LoadingAnimation(canvas);
        }

        static GameObject BattleUnitPrefab()
        {
            return GameObject.NewPrefab(() =>
            {
                // The factory builds a 52-square node: the sprite filling it, an Amount text
                // offset 14 right and 14 down, a centred Damage text, and BattleUnitController
                // added after its children.
                GameObject unit = Ui.Node("BattleUnit", null, 0f, 0f, 52f, 52f);
                Ui.Image("UnitSprite", unit.transform, 0f, 0f, 52f, 52f);
                Ui.Text("Amount", unit.transform, "", 14f, -14f, 24f, 24f);
                Ui.Text("Damage", unit.transform, "", 0f, 0f, 40f, 24f);
                unit.AddComponent<BattleUnitController>();
                return unit;
            });
        }

        static void NationInfoUI(Transform canvas)
        {
            GameObject bar = Ui.Corner("NationInfoUI", canvas, 0f, 0f, 760f, 60f);
            string[] layers = { "FlagLayer", "FundLayer", "CityLayer", "FactoryLayer", "AirportLayer" };
            for (int i = 0; i < layers.Length; i++)
            {
                // Five 150-wide layers side by side at x 0, 150, 300, 450 and 600 of the 760 bar,
                // each child centred at (75, 30).
                GameObject layer = Ui.Corner(layers[i], bar.transform, i * 150f, 0f, 150f, 60f);
                if (i == 0)
                    Ui.Image("Flag", layer.transform, 75f, 30f, 60f, 40f);
                else
                    Ui.Text(i == 1 ? "Fund" : "Count", layer.transform, "", 75f, 30f, 140f, 40f);
            }
            bar.AddComponent<NationInfoUIController>();
        }

        static void NationInfocard(Transform canvas)
        {
            GameObject card = Ui.Image("NationInfocard", canvas, 0f, 0f, 600f, 160f).gameObject;
            Ui.Anchor(card.transform, 0f, 1f);
            Ui.Image("Flag", card.transform, -250f, 50f, 60f, 40f);
            Ui.Text("Name", card.transform, "", -100f, 50f, 200f, 40f);
            ScrollRect scrollRect = Ui.Node("Scroll View", card.transform, 0f, -30f, 580f, 100f).AddComponent<ScrollRect>();
            // Content starts zero wide and becomes the scroll rect's content.
            GameObject content = Ui.Corner("Content", scrollRect.transform, 0f, 0f, 0f, 100f);
            scrollRect.content = (RectTransform)content.transform;
            NationInfocardController controller = card.AddComponent<NationInfocardController>();
            controller.buttonPrefab = GameObject.NewPrefab(() =>
            {
                // Each unit button uses its own Image as target graphic and sends clicks to its
                // NationInfocardButtonController.
                GameObject button = Ui.Corner("BattleUnitButton", null, 0f, 0f, 100f, 100f);
                Button buttonComponent = button.AddComponent<Button>();
                buttonComponent.targetGraphic = button.AddComponent<Image>();
                Ui.Image("BattleUnit", button.transform, 50f, 50f, 80f, 80f);
                NationInfocardButtonController buttonController = button.AddComponent<NationInfocardButtonController>();
                buttonComponent.onClick.AddListener(buttonController.OnClicked);
                return button;
            });
        }

        static void CommandCard(Transform canvas)
        {
            GameObject card = Ui.Node("BuildingCommandCard", canvas, 0f, 0f, 200f, 240f);
            Ui.Anchor(card.transform, 1f, 1f);
            for (int i = 0; i < 4; i++)
            {
                // Four buttons anchored top-centre at y 0, -60, -120 and -180 fill the 240-high
                // card; their controllers exist before the card's controller is added.
                Button button = Ui.Button("Button" + i, card.transform, "", null, 0f, -60f * i, 200f, 60f);
                Ui.Anchor(button, 0.5f, 1f);
                ScenePlayButtonController controller = button.gameObject.AddComponent<ScenePlayButtonController>();
                button.onClick.AddListener(controller.OnClicked);
            }
            card.AddComponent<ScenePlayBuildingCommandCardController>();
        }
    }
}
