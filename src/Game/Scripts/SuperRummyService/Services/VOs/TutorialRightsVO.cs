/*
 * Pair of move and trash counts that TutorialService copies into IngameModel for each tutorial
 * step.
 */
namespace Assets.Game.Scripts.SuperRummyService.Services.VOs {

    //------------------------------------------------------------------------

    public class TutorialRightsVO {

        public int MoveRight;
        public int TrashRight;

    }
    
}
