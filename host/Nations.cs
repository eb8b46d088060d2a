/*
 * Creates the nation data for a scene: four NationAttibute components, one per name, each on its
 * own node under the given parent and each owning newly built Infantry, Tank and Artillery
 * attribute nodes beneath it. Unit sets the fields the three units share, and the per-unit methods
 * add attack values and terrain movement costs.
 */
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The nation and unit data that the scenes' inspectors hold: four nations, each with an
    /// infantry that captures, a tank and an artillery.
    /// </summary>
    public static class Nations
    {
        static readonly string[] names = { "Red Federation", "Blue Republic", "Green Union", "Yellow Kingdom" };

        public static NationAttibute[] Build(Transform parent)
        {
            NationAttibute[] result = new NationAttibute[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                GameObject nationObject = Ui.Node("NationAttribute" + i, parent);
                NationAttibute nation = nationObject.AddComponent<NationAttibute>();
                // The identifier equals the index in names and in the returned array, 0 to 3.
                nation.nationIdentifier = i;
                nation.nationName = names[i];
                // The sprite name drops the spaces: "Red Federation" gives "FlagRedFederation".
                nation.flag = new Sprite("Flag" + names[i].Replace(" ", ""));
                // The order Infantry, Tank, Artillery matches the identifiers 0, 1 and 2 those
                // methods pass, and each nation gets its own unit objects.
                nation.battleUnitAttrubutes = new[] { Infantry(nationObject.transform), Tank(nationObject.transform), Artillery(nationObject.transform) };
                result[i] = nation;
            }
            return result;
        }

        static BattleUnitAttribute Unit(Transform parent, int identifier, string unitName, BattleUnitAttribute.Type type, BattleUnitResourceManager.UnitGraphicIdentifier graphic, int price, int mobility, int defense, int attackRange)
        {
            BattleUnitAttribute unit = Ui.Node(unitName, parent).AddComponent<BattleUnitAttribute>();
            unit.identifier = identifier;
            unit.unitName = unitName;
            unit.type = type;
            unit.graphicIdentifier = graphic;
            // Shared by all three units: at most 10 per unit, buildable at headquarters and
            // factories but not cities or airports, and the same terrain defense and attack
            // bonuses.
            unit.maxUnitAmount = 10;
            unit.price = price;
            unit.mobility = mobility;
            unit.defense = defense;
            unit.attackRange = attackRange;
            unit.buildPlant = new BattleUnitAttributePlant { headQuarters = true, city = false, factory = true, airport = false };
            unit.additionalDefense = new BattleUnitAttributeAdditionalDefense { Building = 3, Forest = 2, Hill = 2, Mountain = 3 };
            unit.additionalAttack = new BattleUnitAttributeAdditionalDefense { Hill = 1, Mountain = 1 };
            return unit;
        }

        static BattleUnitAttribute Infantry(Transform parent)
        {
            BattleUnitAttribute unit = Unit(parent, 0, "Infantry", BattleUnitAttribute.Type.Infantry, BattleUnitResourceManager.UnitGraphicIdentifier.Infantry0, 100, 3, 10, 1);
            // Only Infantry sets captureBuilding in this file.
            unit.captureBuilding = true;
            unit.attack = new BattleUnitAttributeAttack { Infantry = 6, ArmoredVehicle = 3, Tank = 2, AntiAircraftArtillery = 3, Artillery = 4, Aircraft = 1 };
            unit.consumeMobility = new BattleUnitAttributeConsumeMobility { Building = 1, Road = 1, Water = -1, Swamp = 2, Desert = 2, Wasteland = 1, Plain = 1, Grass = 1, Forest = 2, Hill = 2, Mountain = 3 };
            return unit;
        }

        static BattleUnitAttribute Tank(Transform parent)
        {
            // Tank costs 400, moves 5 and has defense 14, the highest of the three.
            BattleUnitAttribute unit = Unit(parent, 1, "Tank", BattleUnitAttribute.Type.Tank, BattleUnitResourceManager.UnitGraphicIdentifier.Tank0, 400, 5, 14, 1);
            unit.attack = new BattleUnitAttributeAttack { Infantry = 8, ArmoredVehicle = 7, Tank = 6, AntiAircraftArtillery = 7, Artillery = 8, Aircraft = 0 };
            unit.consumeMobility = new BattleUnitAttributeConsumeMobility { Building = 1, Road = 1, Water = -1, Swamp = -1, Desert = 2, Wasteland = 2, Plain = 1, Grass = 1, Forest = 3, Hill = 3, Mountain = -1 };
            return unit;
        }

        static BattleUnitAttribute Artillery(Transform parent)
        {
            // Artillery is the only unit here with attack range 2; the others use 1.
            BattleUnitAttribute unit = Unit(parent, 2, "Artillery", BattleUnitAttribute.Type.Artillery, BattleUnitResourceManager.UnitGraphicIdentifier.Artillery0, 300, 3, 8, 2);
            // Compared with Tank's table, only the Artillery entry differs, 7 instead of 8.
            unit.attack = new BattleUnitAttributeAttack { Infantry = 8, ArmoredVehicle = 7, Tank = 6, AntiAircraftArtillery = 7, Artillery = 7, Aircraft = 0 };
            // Compared with Tank's costs, only Grass differs, 2 instead of 1.
            unit.consumeMobility = new BattleUnitAttributeConsumeMobility { Building = 1, Road = 1, Water = -1, Swamp = -1, Desert = 2, Wasteland = 2, Plain = 1, Grass = 2, Forest = 3, Hill = 3, Mountain = -1 };
            return unit;
        }
    }
}
