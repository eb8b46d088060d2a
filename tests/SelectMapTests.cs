/*
 * Drives SceneSelectMap. StartSelectMap starts the scene and waits 25 frames, and then each test
 * clicks a player-count button, a map, a nation and the income dropdowns. The tests check both
 * show's dump and the NationIncomeSlot components themselves. IncomeSlots gathers those slots in
 * the order of Engine.SceneObjects, so the order the asserts expect is that order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Map selection: the player-count filter, a map's nations and incomes, and a new game.</summary>
    public class SelectMapTests
    {
        static void StartSelectMap()
        {
            Play.Start("SceneSelectMap");
            Play.Run("wait 25");
        }

        static NationIncomeSlot[] IncomeSlots()
        {
            // GetComponent gives null for scene objects without a slot, and the Where drops those.
            return Engine.SceneObjects.Select(g => g.GetComponent<NationIncomeSlot>()).Where(s => s != null).ToArray();
        }

        [Fact]
        public void EachPlayerCountListsTheMapsWithThatManyNations()
        {
            StartSelectMap();

            string two = Play.Run("click 2 Players", "show");
            Assert.Contains("MapNameSlotList/MapNameSlot(Clone)/Text: Crossroads", two);
            Assert.DoesNotContain("Four Corners", two);

            string three = Play.Run("click 3 Players", "show");
            // No map in the list has three nations, so the list is left empty.
            Assert.DoesNotContain("MapNameSlot", three);

            string four = Play.Run("click 4 Players", "show");
            Assert.Contains("MapNameSlotList/MapNameSlot(Clone)/Text: Four Corners", four);
            Assert.DoesNotContain("Crossroads", four);
        }

        [Fact]
        public void APickedMapListsItsNationsAndTheirIncomes()
        {
            StartSelectMap();

            string map = Play.Run("click 2 Players", "click Crossroads", "show");
            Assert.Contains("NationIncomeSlot(Clone)/Text: Player", map);
            Assert.Contains("NationIncomeSlot(Clone)/Text: AI", map);
            // Both nations start at 1.0x. They are counted as dump lines that end with that label.
            Assert.Equal(2, map.Split('\n').Count(line => line.EndsWith("DropdownIncome/Label: 1.0x")));

            // After Green Union is chosen it sits in the first slot, ahead of Red Federation.
            Play.Run("click Green Union");
            Assert.Equal(new[] { "Green Union", "Red Federation" }, IncomeSlots().Select(s => s.nationAttribute.nationName));

            // This changes only the second slot, to 3.0x, as the rates read back show; the first
            // slot keeps 1.0x.
            string income = Play.Run("dropdown 1 6", "show");
            Assert.Contains("DropdownIncome/Label: 3.0x", income);
            Assert.Equal(new[] { 1.0f, 3.0f }, IncomeSlots().Select(s => s.IncomeRate()));
        }

        [Fact]
        public void StartPlaysThePickedMapWithThePickedNationAndIncomes()
        {
            StartSelectMap();
            // The two dropdown changes set the human to 2.0x and the third nation to 0.5x, as the
            // rates checked at the end confirm.
            Play.Run("click 4 Players", "click Four Corners", "click Green Union", "dropdown 0 5", "dropdown 2 0", "click Start", "wait 30");

            string shown = Play.Run("show");
            Assert.Contains("scene: ScenePlay", shown);
            Assert.Contains("nation 0: Green Union, colour 0, Human, funds 360", shown);
            Assert.Contains("nation 1: Red Federation, colour 1, AI", shown);
            Assert.Contains("nation 2: Blue Republic, colour 2, AI", shown);
            Assert.Contains("nation 3: Yellow Kingdom, colour 3, AI", shown);
            // Three buildings give 180 a turn at 1.0x, so 360 at 2.0x.
            Assert.Contains("NationInfoUI/FundLayer/Fund: 360(+360)", shown);
            // Income rates follow nation order: the human's Green Union first, then the three
            // computer nations.
            Assert.Equal(new[] { 2.0f, 1.0f, 0.5f, 1.0f }, NationManager.Current.nationControllerList.Select(n => n.incomeRate));
        }
    }
}
