/*
 * Store product identifiers for in-app purchases: four diamond packs, ad removal, and trash and
 * move packs, each in a 100-count and an unlimited form. Because these are const, their values are
 * compiled into every caller.
 */
namespace Assets.Main.Scripts
{
    public class IAPConstants
    {
        public const string Diamonds1K = "com.dg.minirummi.diamonds.1k";
        public const string Diamonds8K = "com.dg.minirummi.diamonds.8k";
        public const string Diamonds35K = "com.dg.minirummi.diamonds.35k";
        public const string Diamonds10M = "com.dg.minirummi.diamonds.10m";
        public const string NoAds      = "com.dg.minirummi.noads";
        
        public const string Trashes100 = "com.dg.minirummi.trashes.100";
        public const string TrashesInfinite = "com.dg.minirummi.trashes.infinite";
        
        public const string Moves100 = "com.dg.minirummi.moves.100";
        public const string MovesInfinite = "com.dg.minirummi.moves.infinite";
    }
}
