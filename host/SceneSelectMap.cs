/*
 * Assembles SceneSelectMap in code: the manager gets the nations and three slot prefabs, buttons
 * for 2 to 4 players are wired to their own controllers, three empty list columns are laid out,
 * and Start calls the manager directly. Every slot prefab starts from the root Slot builds and
 * wires its click to the slot component on that root.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// SceneSelectMap as the engine would load it: the player-count buttons along the top, one list
    /// column each for the maps, the nations and the nations' incomes, the slot prefabs with their
    /// clicks wired, and Start.
    /// </summary>
    public static class SceneSelectMap
    {
        /// <summary>
        /// Seven income choices; a dropdown's value indexes this order, so the command "dropdown 0
        /// 3" picks 1.25x on the first on-screen dropdown.
        /// </summary>
        static readonly string[] incomeOptions = { "0.5x", "0.75x", "1.0x", "1.25x", "1.5x", "2.0x", "3.0x" };

        public static void Build()
        {
            Transform canvas = Ui.Stretch("Canvas", null).transform;

            // The nation attribute nodes hang under a separate NationAttributes root, not under
            // the manager.
            GameObject nationList = new GameObject("NationAttributes");
            SceneSelectMapManager manager = new GameObject("SceneSelectMapManager").AddComponent<SceneSelectMapManager>();
            manager.nationAttributes = Nations.Build(nationList.transform);
            manager.mapNameSlotPrefab = MapNameSlotPrefab();
            manager.nationNameSlotPrefab = NationNameSlotPrefab();
            manager.nationIncomeSlotPrefab = NationIncomeSlotPrefab();

            for (int playerCount = 2; playerCount <= 4; playerCount++)
            {
                // Buttons are named "2Players" to "4Players" with labels like "2 Players", at x
                // 40, 240 and 440, anchored bottom left.
                Button button = Ui.Button(playerCount + "Players", canvas, playerCount + " Players", null, 40f + (playerCount - 2) * 200f, 620f, 180f, 60f);
                Ui.Anchor(button, 0f, 0f);
                PlayerCountButtonController controller = button.gameObject.AddComponent<PlayerCountButtonController>();
                controller.playerCount = playerCount;
                button.onClick.AddListener(controller.OnClicked);
            }

            // Three columns 400 apart at x 40, 440 and 840; no slots are created here.
            Ui.Corner("MapNameSlotList", canvas, 40f, 100f, 360f, 500f);
            Ui.Corner("NationNameSlotList", canvas, 440f, 100f, 360f, 500f);
            Ui.Corner("NationIncomeSlotList", canvas, 840f, 100f, 400f, 500f);

            Button start = Ui.Button("ButtonStart", canvas, "Start", manager.OnButtonStartClicked, 1060f, 20f, 180f, 60f);
            Ui.Anchor(start, 0f, 0f);

            Scenes.LoadingAnimation(canvas);
        }

        /// <summary>A slot's root: a button anchored at its list's top left, with its selection background.</summary>
        static Button Slot(string name, float width)
        {
            GameObject slot = Ui.Node(name, null, 0f, 0f, width, 50f);
            Ui.Anchor(slot.transform, 0f, 1f);
            Button button = slot.AddComponent<Button>();
            // The root's own Image is the button's target graphic; BackgroundSelected is a
            // separate stretched Image above it.
            button.targetGraphic = slot.AddComponent<Image>();
            Ui.Stretch("BackgroundSelected", slot.transform).AddComponent<Image>();
            return button;
        }

        static GameObject MapNameSlotPrefab()
        {
            return GameObject.NewPrefab(() =>
            {
                Button button = Slot("MapNameSlot", 360f);
                Ui.Text("Text", button.transform, "", 0f, 0f, 340f, 40f);
                MapNameSlot slot = button.gameObject.AddComponent<MapNameSlot>();
                button.onClick.AddListener(slot.OnClicked);
                return button.gameObject;
            });
        }

        static GameObject NationNameSlotPrefab()
        {
            return GameObject.NewPrefab(() =>
            {
                Button button = Slot("NationNameSlot", 360f);
                // Nation slots put a flag at x -140, to the left of the name text.
                Ui.Image("Flag", button.transform, -140f, 0f, 60f, 40f);
                Ui.Text("Text", button.transform, "", 40f, 0f, 260f, 40f);
                NationNameSlot slot = button.gameObject.AddComponent<NationNameSlot>();
                button.onClick.AddListener(slot.OnClicked);
                return button.gameObject;
            });
        }

        static GameObject NationIncomeSlotPrefab()
        {
            return GameObject.NewPrefab(() =>
            {
                Button button = Slot("NationIncomeSlot", 400f);
                Ui.Image("Flag", button.transform, -160f, 0f, 60f, 40f);
                Ui.Text("Text", button.transform, "", -40f, 0f, 140f, 40f);

                GameObject dropdownObject = Ui.Node("DropdownIncome", button.transform, 120f, 0f, 140f, 40f);
                dropdownObject.AddComponent<Image>();
                Dropdown dropdown = dropdownObject.AddComponent<Dropdown>();
                // Options are added before the caption is set, and RefreshShownValue then writes
                // the current option into Label.
                foreach (string option in incomeOptions)
                    dropdown.options.Add(new Dropdown.OptionData(option));
                dropdown.captionText = Ui.Text("Label", dropdownObject.transform, "", 0f, 0f, 140f, 40f);
                dropdown.RefreshShownValue();

                NationIncomeSlot slot = button.gameObject.AddComponent<NationIncomeSlot>();
                button.onClick.AddListener(slot.OnClicked);
                // Clicking the slot and changing its dropdown reach two different handlers on the
                // same NationIncomeSlot.
                dropdown.onValueChanged.AddListener(slot.OnDropdownIncomeChanged);
                return button.gameObject;
            });
        }
    }
}
