/*
 * Extension giving a numeric level for each tile visual type: Ice is 1, Concrete is 2, and every
 * other type is 0.
 */
namespace Assets.Game.Scripts.SuperRummyService.Enums
{
    public static class TileVisualTypeLevels
    {
        public static int ToLevel(this TileVisualType type)
        {
            switch (type)
            {
                case TileVisualType.Ice:
                    return 1;
                case TileVisualType.Concrete:
                    return 2;
                default:
                    return 0;
            }
        }
    }
}
