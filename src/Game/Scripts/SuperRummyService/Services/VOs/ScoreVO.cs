/*
 * Holds diamonds, score, score without bonus and a bonus text; BonusString starts empty rather
 * than null.
 */
namespace Assets.Game.Scripts.SuperRummyService.Services.VOs {

    //------------------------------------------------------------------------

    public class ScoreVO {

        public int Diamonds;
        public int Score;
        public int ScoreWithoutBonus;
        public string BonusString = string.Empty;

        //--------------------------------------------------------------------

        public override string ToString() {

            // Each value is wrapped in quotes, so an empty BonusString shows as ''.
            return string.Format("ScoreVO[Diamonds: '{0}', Score: '{1}', ScoreWithoutBonus: '{2}', BonusString: '{3}']", Diamonds, Score, ScoreWithoutBonus, BonusString);

        }
        
    }

}
