// Stand-in for the login server's phone side: phone codes ("SMS"), normal and fast registration.
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    public partial class Account
    {
        public string Phone;
        /// <summary>The device (mac) the account last logged in from: a password login from another device must be confirmed with a phone code (status -30).</summary>
        public string Mac;
    }

    public partial class State
    {
        /// <summary>Phone number -> the code last "sent" to it by SMS (what the user reads on the phone).</summary>
        public Dictionary<string, string> PhoneCodes = new Dictionary<string, string>();

        public string SendPhoneCode(string phone)
        {
            string code = Random.Shared.Next(0, 1000000).ToString("D6");
            PhoneCodes[phone] = code;
            return code;
        }

        /// <summary>True when code is the one sent to phone; a right code is used up.</summary>
        public bool TakePhoneCode(string phone, string code)
        {
            string sent;
            if (phone == null || !PhoneCodes.TryGetValue(phone, out sent) || sent != code)
            {
                return false;
            }
            PhoneCodes.Remove(phone);
            return true;
        }
    }

    public partial class Server
    {
        /// <summary>A value of the client's serverSettingList (keys, Mid, Sid) from the branch data the client ships.</summary>
        public string ServerSetting(string id)
        {
            return (string)Data.List(Data.Branch, "serverSettingList").FirstOrDefault(s => (string)s["id"] == id)?["desc"] ?? string.Empty;
        }
    }

    /// <summary>The client's signing and encoding schemes (Zalretec.EncryptIssue), for checking and decoding.</summary>
    public static class Crypto
    {
        /// <summary>MD5 of the values' texts joined with nothing between them, UTF-8, lowercase hex.</summary>
        public static string Md5(params string[] values)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(values))));
        }

        public static string Base64Decode(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }

        /// <summary>Two-key triple DES with MD5(key), ECB, PKCS7, from Base64 text.</summary>
        public static string Des3Decrypt(string text, string key)
        {
            using (TripleDES des3 = TripleDES.Create())
            {
                des3.Key = MD5.HashData(Encoding.UTF8.GetBytes(key));
                des3.Mode = CipherMode.ECB;
                using (ICryptoTransform transform = des3.CreateDecryptor())
                {
                    byte[] data = Convert.FromBase64String(text);
                    return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }

    /// <summary>
    /// mobile_register (POST; type 7 fast-register code, 1 normal-register code, 6 fast register,
    /// 2 normal register) and mobile_login (GET; type 1 SMS-login code, 3 phone-binding code).
    /// Every request is signed with md5 over its fields and the key of the client's data. The
    /// client wraps the answers, read as "code|text" (0 = success).
    /// </summary>
    public class PhoneArea : Area
    {
        public override void Register()
        {
            server.Http.On("/mobile_register", MobileRegister);
            server.Http.On("/mobile_login", MobileLogin);
        }

        string MobileRegister(HttpRequest request)
        {
            string key = server.ServerSetting("MobileRegisterKey");
            string type = request["type"], phone = request["phone"], code = request["code"], pwd = request["pwd"];
            string mid = request["mid"], sid = request["sid"], mac = request["mac"];
            string idcard = request["idcard"], email = request["email"], uid = request["uid"];
            string signed;
            switch (type)
            {
                case "7":
                    signed = Crypto.Md5(phone, string.Empty, mid, sid, mac, key);
                    break;
                case "1":
                    signed = Crypto.Md5(phone, idcard, email, key);
                    break;
                case "6":
                    signed = Crypto.Md5(phone, pwd, mid, sid, mac, key);
                    break;
                case "2":
                    signed = Crypto.Md5(phone, idcard, email, mid, sid, mac, key);
                    break;
                default:
                    return "1|Unknown request";
            }
            if (signed != request["md5"])
            {
                return "1|Bad signature";
            }
            // A fast-registered account is named by its phone number.
            string name = type == "7" || type == "6" ? phone : uid;
            if (server.State.FindAccount(1, name) != null)
            {
                return "1|This account already exists";
            }
            if (type == "7" || type == "1")
            {
                return sendCode(phone);
            }
            if (!server.State.TakePhoneCode(phone, code))
            {
                return "1|Wrong phone code";
            }
            Account account = server.State.AddAccount(1, name, Crypto.Base64Decode(pwd), name);
            account.Phone = phone;
            return "0|Registered. Log in as " + name;
        }

        string MobileLogin(HttpRequest request)
        {
            string phone = request["phone"];
            if (Crypto.Md5(phone, server.ServerSetting("MobileLoginKey")) != request["md5"])
            {
                return "1|Bad signature";
            }
            switch (request["type"])
            {
                case "1":
                    Account account = server.State.FindAccount(1, request["uid"]);
                    if (account == null || account.Phone != phone)
                    {
                        return "1|This phone is not the account's phone";
                    }
                    break;
                case "3":
                    break;
                default:
                    return "1|Unknown request";
            }
            return sendCode(phone);
        }

        /// <summary>"Sends" a new code: the phone's inbox is the server's output.</summary>
        string sendCode(string phone)
        {
            server.Print("[SMS] to " + phone + ": your code is " + server.State.SendPhoneCode(phone));
            return "0|The code has been sent to " + phone;
        }
    }
}
