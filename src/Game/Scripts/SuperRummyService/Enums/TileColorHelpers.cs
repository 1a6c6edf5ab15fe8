/*
 * Extension that maps each tile colour to a fixed RGB display colour, with every returned colour
 * at alpha 255 and so fully opaque. Any value not listed in the switch falls back to one fixed
 * default colour.
 */
using UnityEngine;

namespace Assets.Game.Scripts.SuperRummyService.Enums
{
    public static class TileColorHelpers
    {
        public static Color32 ToColor(this TileColor color)
        {
            switch (color)
            {
                case TileColor.Red:
                    return new Color32(223, 92, 85, 255);
                case TileColor.Yellow:
                    return new Color32(255, 210, 82, 255);
                case TileColor.Blue:
                    return new Color32(85, 186, 223, 255);
                case TileColor.Black:
                    return new Color32(85, 85, 85, 255);
                case TileColor.Green:
                    return new Color32(153, 211, 74, 255);
                default:
                    return new Color32(165, 138, 108, 255);
            }
        }
    }
}
