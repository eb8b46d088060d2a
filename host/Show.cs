/*
 * Prints a snapshot of the running game: the active scene, every non-empty on-screen text with its
 * path, and in ScenePlay the camera, nations, units and building owners, read from the managers'
 * current instances.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>What `show` prints: the scene, the texts on the screen and, in ScenePlay, the state of play.</summary>
    public static class Show
    {
        public static void Print()
        {
            Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            foreach (Text text in Commands.OnScreen<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
                Console.WriteLine("text " + Path(text.transform) + ": " + text.text.Replace("\n", " "));

            // Any other scene, or a ScenePlay whose NationManager is not yet current, stops after
            // the texts.
            if (SceneManager.GetActiveScene().name != "ScenePlay" || NationManager.Current == null)
                return;
            RectTransform camera = MapCamera.Current.rectTransform;
            Console.WriteLine("camera: position " + camera.anchoredPosition + " scale " + ((Vector2)camera.localScale));
            foreach (NationController nation in NationManager.Current.nationControllerList)
                Console.WriteLine("nation " + nation.nationIdentifier + ": " + nation.nationAttribute.nationName + ", colour " + nation.colorIdentifier
                    + ", " + nation.player + ", funds " + nation.funds + ", destroyed " + nation.destroyed);
            foreach (BattleUnitController unit in BattleUnitManager.Current.battleUnitControllerList)
                Console.WriteLine("unit: nation " + unit.nationIdentifier + ", " + unit.attribute.unitName + " at " + unit.tilePosition.x + " " + unit.tilePosition.y
                    + ", amount " + unit.amount + (unit.turnOver ? ", turned over" : ", ready"));
            foreach (TileController tile in MapController.Current.buildingList)
            {
                NationController owner = tile.GetNationController();
                // The type name loses its "TileBuilding" part; a building with no owning nation
                // prints none.
                Console.WriteLine("building " + tile.tilePosition.x + " " + tile.tilePosition.y + ": " + tile.tileType.ToString().Replace("TileBuilding", "")
                    + ", owner " + (owner == null ? "none" : owner.nationIdentifier.ToString()));
            }
        }

        static string Path(Transform transform)
        {
            string path = transform.name;
            // The root is left out: TextName under BattleUnitInfoCard under Canvas gives
            // "BattleUnitInfoCard/TextName", because the walk stops at the parent that has no
            // parent.
            for (Transform parent = transform.parent; parent != null && parent.parent != null; parent = parent.parent)
                path = parent.name + "/" + path;
            return path;
        }
    }
}
