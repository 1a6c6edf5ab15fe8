/*
 * Serializable leaderboard rows and the lists that carry them, with Order and Score stored as
 * strings and parsed to numbers on demand. An entry also derives up to two initials from its Name
 * for display.
 */
namespace Assets.Main.Scripts.Services.VOs
{
    using System;
    using System.Globalization;

    using UnityEngine;

    [Serializable]
    public class LeaderboardEntryVO
    {
        public enum EntryType
        {
            None,
            Firebase,
            Facebook
        }

        public EntryType Type;

        public string Id;
        /// <summary>
        /// Order and Score default to "0" as text; OrderInt and ScoreLong parse these strings on
        /// each read.
        /// </summary>
        public string Order         = "0";
        public bool   IsMine;
        public string Name;
        public string Country;
        public string Score         = "0";
        public string PhotoUrl;

        public bool IsInvite;

        public int OrderInt
        {
            get
            {
                // Prefixing "0" makes a null or empty string parse as 0, and "12" becomes "012",
                // which is 12; a signed or non-numeric value makes Parse throw.
                return Int32.Parse("0" + this.Order);
            }
        }

        public long ScoreLong
        {
            get
            {
                return Int64.Parse("0" + this.Score);
            }
        }

        public string FirstLetters
        {
            get
            {
                var result = String.Empty;
                // Example: "red  blue fox" splits into three non-empty parts, the first two give
                // "rb", uppercased to "RB"; a null or empty name yields an empty string.
                var parts  = String.IsNullOrEmpty(this.Name) ? new[] { String.Empty } : this.Name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0, n = Mathf.Min(parts.Length, 2); i < n; i++)
                {
                    // Only the String.Empty placeholder for a missing name reaches this skip,
                    // since the split drops empty entries.
                    if (String.IsNullOrEmpty(parts[i]))
                        continue;

                    result += parts[i].Substring(0, 1);
                }

                return result.ToUpper(CultureInfo.CurrentCulture);
            }
        }

        public override string ToString()
        {
            return String.Format("LeaderboardEntryVO[#{0}, Name: {1}, Score: {2}, IsMine: {3}]", this.Order, this.Name, this.Score, this.IsMine);
        }
    }

    [Serializable]
    public class LeaderboardEntryList
    {
        public LeaderboardEntryVO[] global;
        public LeaderboardEntryVO[] country;
    }

    [Serializable]
    public class IngameLeaderboardList
    {
        public string Range = "0";
        public LeaderboardEntryVO[] List;
    }
}
