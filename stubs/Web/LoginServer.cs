// Stand-in for the game's login cloud function at login.example (FirebaseConstants.CloudFunctions.Login): checks
// the request's signature and issues a Firebase custom token (JWT shape, its "uid" the requested id).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Stubs
{
    internal static class LoginServer
    {
        private const string Salt = "LOGIN_SALT_PLACEHOLDER";
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("login.example signing key");

        internal static WebServers.Response Answer(string path, Dictionary<string, string> query)
        {
            if (path != "/login")
            {
                return WebServers.Json(404, new { error = "not found" });
            }

            string id, c;
            if (!query.TryGetValue("id", out id) || string.IsNullOrEmpty(id) || !query.TryGetValue("c", out c) ||
                c != WebServers.Md5(id + Salt))
            {
                return WebServers.Json(403, new { error = "invalid request signature" });
            }

            return WebServers.Json(200, new { token = Token(id) });
        }

        private static string Token(string uid)
        {
            var header = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            var payload = Base64Url(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { uid })));
            var signature = Base64Url(HMACSHA256.HashData(Key, Encoding.UTF8.GetBytes(header + "." + payload)));
            return header + "." + payload + "." + signature;
        }

        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
