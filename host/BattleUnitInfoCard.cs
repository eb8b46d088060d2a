/*
 * Builds the unit info card under the canvas: a top-left anchored panel with a name text and a
 * scroll view filled with empty value texts. BattleUnitInfoCardController is attached last, once
 * every child already exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The unit info card: a name, and a scroll view of labelled values that
    /// BattleUnitInfoCardController finds by name.
    /// </summary>
    public static class BattleUnitInfoCard
    {
        /// <summary>
        /// Eleven terrain names; the array's length sets how many value texts each terrain row
        /// gets, suffixed 0 to 10.
        /// </summary>
        static readonly string[] terrains = { "Building", "Road", "Water", "Swamp", "Desert", "Wasteland", "Plain", "Grass", "Forest", "Hill", "Mountain" };

        public static void Build(Transform canvas)
        {
            GameObject card = Ui.Image("BattleUnitInfoCard", canvas, 0f, 0f, 600f, 432f).gameObject;
            Ui.Anchor(card.transform, 0f, 1f);
            Ui.Text("TextName", card.transform, "", 0f, 190f, 400f, 40f);

            GameObject scrollView = Ui.Node("Scroll View", card.transform, 0f, -50f, 580f, 332f);
            scrollView.AddComponent<ScrollRect>();
            // Rows stack downward 20 apart: the sixteen value texts sit at y 150 down to -150, and
            // the three terrain rows follow at -170, -190 and -210.
            float y = 150f;
            Transform content = scrollView.transform;
            foreach (string name in new[] { "CostValue", "RangeAttackValue", "MobilityValue", "TypeValue", "CaptureBuildingsValue",
                "AttackStrengthInfantryValue", "AttackStrengthArmoredVehicleValue", "AttackStrengthTankValue", "AttackStrengthAntiAircraftValue",
                "AttackStrengthArtilleryValue", "AttackStrengthAircraftValue", "DefenseStrengthValue",
                "ProductionBaseValue", "ProductionCityValue", "ProductionFactoryValue", "ProductionAirportValue" })
            {
                Ui.Text("Text" + name, content, "", 150f, y, 280f, 20f);
                y -= 20f;
            }
            foreach (string kind in new[] { "Attack", "Mobility", "Defense" })
            {
                GameObject list = Ui.Node("TextTerrains" + kind, content, 0f, y, 560f, 20f);
                for (int i = 0; i < terrains.Length; i++)
                    Ui.Text("TextTerrainsValue" + kind + i, list.transform, "", -180f + i * 40f, 0f, 40f, 20f);
                y -= 20f;
            }
            card.AddComponent<BattleUnitInfoCardController>();
        }
    }
}
