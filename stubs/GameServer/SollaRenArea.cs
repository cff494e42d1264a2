// Stand-in for the SollaRen ("YH") sign-in service of the login server: QQ/Weibo sign-in through the browser.

namespace GameServer
{
    /// <summary>One sign-in the client asked for (get_yh_auth), waiting for the user to sign in on its page.</summary>
    public class YhAuth
    {
        public int Type;
        public string OpenId;
        public string Nickname;
    }

    public partial class State
    {
        /// <summary>Sign-in token -> the sign-in it stands for.</summary>
        public Dictionary<string, YhAuth> YhAuths = new Dictionary<string, YhAuth>();
        /// <summary>Open id -> the access token given for it (the password of its login).</summary>
        public Dictionary<string, string> YhAccessTokens = new Dictionary<string, string>();
    }

    /// <summary>
    /// get_yh_auth?type= gives {url, token, status}; the user opens url in the browser and signs in
    /// there (yh_authorize?token=&amp;user=); meanwhile the client polls while_openId?token=, which
    /// answers -3 until then and {status 0, obj{accessToken, expiresIn, nickName, platUniqueId}} after.
    /// </summary>
    public class SollaRenArea : Area
    {
        public const int PLAT_QQ = 101;
        public const int PLAT_WEIBO = 104;
        const int WAITING = -3;
        const int AUTH_FAIL = -5;

        public override void Register()
        {
            server.Http.On("/get_yh_auth", GetAuth);
            server.Http.On("/yh_authorize", Authorize);
            server.Http.On("/while_openId", QueryAuth);
        }

        string GetAuth(HttpRequest request)
        {
            int type;
            int.TryParse(request["type"], out type);
            if (type != PLAT_QQ && type != PLAT_WEIBO)
            {
                return Session.Json(new { url = string.Empty, token = string.Empty, status = AUTH_FAIL });
            }
            string token = Guid.NewGuid().ToString("N");
            server.State.YhAuths[token] = new YhAuth { Type = type };
            string url = "http://127.0.0.1:" + server.HttpPort + "/yh_authorize?token=" + token;
            return Session.Json(new { url, token, status = 0 });
        }

        /// <summary>The provider's sign-in page, as the user's browser opens it: signs in as "user".</summary>
        string Authorize(HttpRequest request)
        {
            YhAuth auth;
            if (!server.State.YhAuths.TryGetValue(request["token"], out auth))
            {
                return "This sign-in has expired.";
            }
            string user = request["user"].Length > 0 ? request["user"] : "player";
            auth.OpenId = (auth.Type == PLAT_QQ ? "qq-" : "weibo-") + user;
            auth.Nickname = user;
            return "Signed in as " + user + ". You can go back to the game.";
        }

        string QueryAuth(HttpRequest request)
        {
            YhAuth auth;
            if (!server.State.YhAuths.TryGetValue(request["token"], out auth))
            {
                return Session.Json(new { status = AUTH_FAIL });
            }
            if (auth.OpenId == null)
            {
                return Session.Json(new { status = WAITING });
            }
            server.State.YhAuths.Remove(request["token"]);
            string accessToken = Guid.NewGuid().ToString("N");
            server.State.YhAccessTokens[auth.OpenId] = accessToken;
            return Session.Json(new
            {
                status = 0,
                obj = new { accessToken, expiresIn = 7200, nickName = auth.Nickname, platUniqueId = auth.OpenId },
            });
        }
    }
}
