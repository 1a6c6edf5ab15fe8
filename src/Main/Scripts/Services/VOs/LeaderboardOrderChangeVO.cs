/*
 * Serializable record of one change in a player's leaderboard position: the player's old and new
 * entries, a direction flag and two entry lists named Before and After.
 */
namespace Assets.Main.Scripts.Services.VOs
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class LeaderboardOrderChangeVO
    {
        public LeaderboardEntryVO.EntryType Type;

        public bool GoingUp = true;
        public LeaderboardEntryVO MeOld;
        public LeaderboardEntryVO MeNew;
        public List<LeaderboardEntryVO> Before = new List<LeaderboardEntryVO>();
        public List<LeaderboardEntryVO> After  = new List<LeaderboardEntryVO>();

        public override string ToString()
        {
            // A missing MeOld or MeNew is shown as order -1; Before and After start as empty
            // lists, so their counts read 0.
            return String.Format("LeaderboardOrderChangeVO[ GoingUp: {0}, OldOrder: {1}, NewOrder: {2}, Before: {3}, After: {4} ]", this.GoingUp, this.MeOld != null ? this.MeOld.OrderInt : -1, this.MeNew != null ? this.MeNew.OrderInt : -1, this.Before.Count, this.After.Count);
        }
    }
}
