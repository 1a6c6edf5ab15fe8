// Stand-in for the servers the game talks to over HTTP (outside services, unreachable here): routes a WWW request
// by host to the in-process stand-ins (login.example, leaderboard.example, freegeoip.net); other hosts are offline.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Stubs
{
    internal static class WebServers
    {
        internal class Response
        {
            internal readonly int Status;
            internal readonly string Body;
            internal readonly string ContentType;

            internal Response(int status, string body, string contentType = "application/json")
            {
                Status = status;
                Body = body;
                ContentType = contentType;
            }

            internal string StatusLine
            {
                get
                {
                    switch (Status)
                    {
                        case 200: return "200 OK";
                        case 403: return "403 Forbidden";
                        default: return "404 Not Found";
                    }
                }
            }
        }

        // Null when nothing answers for the host (offline).
        internal static Response Answer(Uri uri, Dictionary<string, string> form)
        {
            var query = ParseQuery(uri.Query);
            switch (uri.Host)
            {
                case "login.example": return LoginServer.Answer(uri.AbsolutePath, query);
                case "leaderboard.example": return LeaderboardServer.Answer(uri.AbsolutePath, query, form);
                case "freegeoip.net": return GeoIpServer.Answer(uri.AbsolutePath);
                default: return null;
            }
        }

        internal static Response Json(int status, object body)
        {
            return new Response(status, JsonConvert.SerializeObject(body));
        }

        internal static string Md5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (var pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var i = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(i < 0 ? pair : pair.Substring(0, i));
                result[key] = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
            }
            return result;
        }
    }
}
