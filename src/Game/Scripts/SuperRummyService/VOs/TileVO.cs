/*
 * Describes one rummy tile as a serializable value whose type decides which of color, number and
 * booster type matter, with visual type and level carried alongside. Static factories build
 * number, joker, booster, ice and concrete tiles, and Clone copies all six fields. Equals and
 * GetHashCode compare only the fields that matter for the type, so tiles that differ only in
 * visual type or level count as equal. IsSibling and IsColorVariant feed GetMatchType, which sorts
 * a pair into a run step, a same-number color group or no match.
 */
using System;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Services.Enums;
using UnityEngine;


namespace Assets.Game.Scripts.SuperRummyService.VOs {
    [Serializable]
    public class TileVO {
        public TileType Type;
        public TileColor Color;
        public BoosterType BoosterType;
        public TileVisualType VisualType;
        public int Number;
        public int Level;

        public bool IsEmpty() {
            return Type == TileType.None;
        }


        public bool IsJoker() {
            return Type == TileType.Joker;
        }
        
        public bool IsJoker(TileColor color) {
            return IsJoker() && Color == color;
        }

        /// <summary>
        /// Needs the same color and, unless checkNumberDifference is false, numbers exactly one
        /// apart: 5 and 6 or 5 and 4 pass, 5 and 7 fail.
        /// </summary>
        public bool IsSibling(TileVO target, bool checkNumberDifference = true) {
            return Color == target.Color && (!checkNumberDifference || Mathf.Abs(Number - target.Number) == 1);
        }

        public bool IsColorVariant(TileVO target) {
            return Color != target.Color && Number == target.Number;
        }


        /// <summary>
        /// The sibling test runs first. With hasJoker the number gap is ignored, so a same-colored
        /// 5 and 8 give Order, while without it they give None. Different colors with equal numbers
        /// give Color.
        /// </summary>
        public MatchType GetMatchType(TileVO target, bool hasJoker = false) {
            if (IsSibling(target, !hasJoker))
                return MatchType.Order;
            return IsColorVariant(target) ? MatchType.Color : MatchType.None;
        }


        /// <summary>
        /// Mixes type, color and number with the multiplier 397, only as far as Equals compares
        /// them: empty tiles and jokers hash by type alone, boosters by type and BoosterType.
        /// VisualType and Level are not part of the hash.
        /// </summary>
        public override int GetHashCode() {
            var hashCode = (int) Type;
            if (Type == TileType.None || Type == TileType.Joker) return hashCode;
            if (Type == TileType.Booster) return (hashCode * 397) ^ (int) BoosterType;
            hashCode = (hashCode * 397) ^ (int) Color;
            hashCode = (hashCode * 397) ^ Number;
            return hashCode;
        }

        /// <summary>
        /// A null or non-TileVO argument leaves target null, because the failed cast is caught. The
        /// typed overload then turns that null into false.
        /// </summary>
        public override bool Equals(object obj) {
            TileVO target = null;
            try {
                target = (TileVO) obj;
            } catch (Exception) {
                target = null;
            }

            return Equals(target);
        }


        public bool Equals(TileVO target) {
            if (ReferenceEquals(target, null))
                return false;
            // Which fields count depends on this tile's type. VisualType and Level never count, so
            // an ice 7 equals a plain 7 of the same color.
            switch (Type) {
                case TileType.Number:
                    return target.Type == this.Type && Color == target.Color && Number == target.Number;
                case TileType.None:
                case TileType.Joker:
                    return target.Type == this.Type;
                case TileType.Booster:
                    return target.Type == this.Type && BoosterType == target.BoosterType;
                // Types not listed above compare type, color, number and booster type together.
                default:
                    return target.Type == this.Type
                        && Color == target.Color
                        && Number == target.Number
                        && BoosterType == target.BoosterType;
            }
        }


        /// <summary>
        /// Wraps the label in a rich-text color tag and appends ",VisualType" when one is set, e.g.
        /// an ice 7 renders as &lt;color='C'&gt;7&lt;/color&gt;,Ice with C the color name.
        /// Colorless jokers and all boosters use Magenta, and empty tiles render as a single space.
        /// </summary>
        public override string ToString() {
            switch (Type) {
                case TileType.Number:
                    return string.Format("<color='{0}'>{1}</color>{2}", Color, Number,
                        VisualType != TileVisualType.None ? "," + VisualType : string.Empty);
                case TileType.Joker:
                    return string.Format("<color='{0}'>{1}</color>{2}",
                        Color == TileColor.None ? "Magenta" : Color.ToString(), "J",
                        VisualType != TileVisualType.None ? "," + VisualType : string.Empty);
                case TileType.Booster:
                    return string.Format("<color='{0}'>{1}</color>{2}", "Magenta", BoosterType,
                        VisualType != TileVisualType.None ? "," + VisualType : string.Empty);
                default:
                    return " ";
            }
        }


        /// <summary>
        /// Passing false falls back to the colored form. Types outside the switch print every
        /// field.
        /// </summary>
        public string ToString(bool disableColoring) {
            if (!disableColoring) return ToString();
            switch (Type) {
                case TileType.Number:
                    return string.Format("{0}, {1}{2}", Color, Number,
                        VisualType != TileVisualType.None ? "," + VisualType : string.Empty);
                case TileType.Joker:
                    return string.Format("Joker: {0}{1}", Color,
                        VisualType != TileVisualType.None ? "," + VisualType : string.Empty);
                case TileType.Booster:
                    return string.Format("{0}{1}", BoosterType,
                        VisualType != TileVisualType.None ? "," + VisualType : string.Empty);
                default:
                    return string.Format("[Type: {0}, Color: {1}, Number: {2}, BoosterType: {3}, VisualType: {4}]",
                        Type, Color, Number, BoosterType, VisualType);
            }
        }


        public static TileVO Normal(TileColor color, int number) {
            return new TileVO {Type = TileType.Number, Color = color, Number = number};
        }

        public static TileVO Joker(TileColor color = TileColor.None) {
            return new TileVO {Type = TileType.Joker, Color = color, Number = 0};
        }

        public static TileVO Booster(BoosterType type) {
            return new TileVO {Type = TileType.Booster, BoosterType = type};
        }

        /// <summary>
        /// Ice tiles start at level 1 and concrete ones at level 2 by default. Both remain number
        /// tiles for equality and hashing.
        /// </summary>
        public static TileVO Ice(TileColor color, int number) {
            return new TileVO {Type = TileType.Number, Color = color, Number = number, VisualType = TileVisualType.Ice, Level =1};
        }
        
        public static TileVO Concrete(TileColor color, int number, int level = 2) {
            return new TileVO {Type = TileType.Number, Color = color, Number = number, VisualType = TileVisualType.Concrete, Level = level};
        }

        /// <summary>
        /// Every field is an enum or int, so the copy shares no state with the original.
        /// </summary>
        public TileVO Clone() {
            return new TileVO {
                Type = Type,
                Color = Color,
                BoosterType = BoosterType,
                VisualType = VisualType,
                Number = Number,
                Level = Level
            };
        }
    }
}
