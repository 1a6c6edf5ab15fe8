// Stand-in for the game's leaderboard server at leaderboard.example: a POST of a high score (the form
// LeaderboardService sends to the Leaderboard.HighscoreUrl address, on any path of this host) is checked against
// its hash and kept as the poster's best; GET /api/Leaderboard and /api/LeaderboardCountry (?id=&country=) answer
// {"global": [...], "country": [...]} ranked by score, IsMine marking the asking id.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Stubs
{
    internal static class LeaderboardServer
    {
        private class Entry
        {
            public string Id;
            public string Name;
            public string Country;
            public string Photo;
            public long Score;
        }

        private static readonly List<Entry> Table = new List<Entry>();

        static LeaderboardServer()
        {
            PlayerLoop.ResetHooks.Add(Table.Clear);
        }

        internal static WebServers.Response Answer(string path, Dictionary<string, string> query, Dictionary<string, string> form)
        {
            if (form != null)
            {
                return Post(form);
            }
            if (path != "/api/Leaderboard" && path != "/api/LeaderboardCountry")
            {
                return WebServers.Json(404, new { error = "not found" });
            }

            string id, country;
            query.TryGetValue("id", out id);
            if (!query.TryGetValue("country", out country))
            {
                var mine = Table.Find(e => e.Id == id);
                country = mine != null ? mine.Country : "";
            }

            var ranked = Table.OrderByDescending(e => e.Score).ToList();
            return WebServers.Json(200, new
            {
                global = ranked.Select((e, i) => Item(e, i, id)),
                country = ranked.Where(e => !string.IsNullOrEmpty(country) && e.Country == country).Select((e, i) => Item(e, i, id))
            });
        }

        private static WebServers.Response Post(Dictionary<string, string> form)
        {
            string id = Field(form, "id"), name = Field(form, "name"), score = Field(form, "score");
            string country = Field(form, "country"), photo = Field(form, "photo");
            long value;
            if (id == "" || !long.TryParse(score, out value) ||
                Field(form, "hash") != WebServers.Md5("The" + id + "D" + name + "G" + score + "ga" + country + "me"))
            {
                return WebServers.Json(403, new { error = "invalid score" });
            }

            var entry = Table.Find(e => e.Id == id);
            if (entry == null)
            {
                entry = new Entry { Id = id };
                Table.Add(entry);
            }
            entry.Name = name;
            entry.Country = country;
            entry.Photo = photo;
            entry.Score = System.Math.Max(entry.Score, value);
            return WebServers.Json(200, new { result = "ok" });
        }

        private static object Item(Entry e, int index, string askingId)
        {
            return new
            {
                e.Id,
                Order = (index + 1).ToString(),
                IsMine = e.Id == askingId,
                e.Name,
                e.Country,
                Score = e.Score.ToString(),
                PhotoUrl = e.Photo
            };
        }

        private static string Field(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) && value != null ? value : "";
        }
    }
}
