using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The art is missing: every sprite is a blank placeholder named for what it stands for.
    /// </summary>
    public static class Sprites
    {
        public static readonly Sprite White = new Sprite("White");

        public static Sprite[] Named(IEnumerable<string> names)
        {
            return names.Select(name => new Sprite(name)).ToArray();
        }

        public static Sprite[] Tiles()
        {
            return Named(System.Enum.GetNames(typeof(TileResourceManager.TileType)).Where(name => name != "Max"));
        }

        /// <summary>FrameCountPerUnit frames of every unit graphic, for one colour, each named for its graphic.</summary>
        public static BattleUnitSpriteData Units(int colorIndex)
        {
            BattleUnitSpriteData data = new BattleUnitSpriteData();
            data.colorIndex = colorIndex;
            data.spriteArray = Named(System.Enum.GetNames(typeof(BattleUnitResourceManager.UnitGraphicIdentifier))
                .SelectMany(unit => Enumerable.Range(0, BattleUnitResourceManager.FrameCountPerUnit()).Select(frame => unit)));
            return data;
        }

        public static Sprite[] Cursor(string type)
        {
            return Named(Enumerable.Range(0, 4).Select(frame => "Cursor" + type + frame));
        }
    }
}
