// Stand-in for the Unity engine's Android bridge (AndroidJavaClass/AndroidJavaObject): a call on the current
// activity is answered as the native side would, by a message to the "IntentControl" object at the next frame.
// Sign-in answers with an account made from the device id; every payment answers PayResult (unpaid by default).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>The native pay answer code; -2 (cancelled, unpaid) unless a test sets another.</summary>
        public static int PayResult = PayCancelled;

        const int PayCancelled = -2;
        const string Receiver = "IntentControl";

        static readonly List<KeyValuePair<string, string>> s_Answers = new List<KeyValuePair<string, string>>();
        static bool s_WeChatAuthStored;
        static bool s_QQAuthStored;

        /// <summary>The one static field read is the current activity.</summary>
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(); }

        /// <summary>
        /// Only the listed method names have any effect and any other name returns silently,
        /// whereas Unity throws an AndroidJavaException when the Java method does not exist; only
        /// the first argument is read, and only when it is a string.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            string arg = args != null && args.Length > 0 ? args[0] as string : null;
            switch (methodName)
            {
                case "WeChatGetAuth":
                    s_WeChatAuthStored = true;
                    Answer("OnMessageWechatAuth", AuthJson("wx"));
                    break;
                case "QQGetAuth":
                    s_QQAuthStored = true;
                    Answer("OnMessageQQAuth", AuthJson("qq"));
                    break;
                case "ForkGetAuth":
                    Answer("OnMessageForkAuth", AuthJson("fork"));
                    break;
                case "WXClean":
                    s_WeChatAuthStored = false;
                    break;
                case "QQClean":
                    s_QQAuthStored = false;
                    break;
                case "GetAuthStatus":
                    // Message 4/5: "0" means an authorisation is stored on the device.
                    Answer("OnMessage", JsonUtility.ToJson(new MessageAnswer { type = 4, message = s_WeChatAuthStored ? "0" : "1" }));
                    Answer("OnMessage", JsonUtility.ToJson(new MessageAnswer { type = 5, message = s_QQAuthStored ? "0" : "1" }));
                    break;
                case "EvroTixChargeMoney":
                case "EvroTixChargeMoneyWeChatHeePay":
                case "EvroTixChargeMoneyAli":
                case "EvroTixChargeMoneyFork":
                case "EvroTixChargeMoneyForkRecharge":
                    Answer("OnMessagePayMoneyResult", JsonUtility.ToJson(new PayAnswer { payOrder = OrderOf(arg), result = PayResult, errorText = "" }));
                    break;
                case "SDKQuit":
                    Application.Quit();
                    break;
            }
        }

        static string AuthJson(string prefix)
        {
            string id = SystemInfo.deviceUniqueIdentifier;
            string shortId = id.Length > 6 ? id.Substring(0, 6) : id;
            return JsonUtility.ToJson(new AuthAnswer { result = 0, access_token = prefix + "token" + id, openid = prefix + id, nick_name = "Player" + shortId });
        }

        /// <summary>The order number inside the pay request's JSON, when it carries one.</summary>
        static string OrderOf(string json)
        {
            if (string.IsNullOrEmpty(json)) return "";
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object) return "";
                    foreach (string key in new[] { "payOrder", "order", "orderId", "agent_bill_id", "out_trade_no" })
                    {
                        JsonElement v;
                        if (doc.RootElement.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String) return v.GetString();
                    }
                }
            }
            catch (JsonException)
            {
            }
            return "";
        }

        static void Answer(string method, string json)
        {
            lock (s_Answers) s_Answers.Add(new KeyValuePair<string, string>(method, json));
        }

        /// <summary>Delivers the answers queued before this frame (UnitySendMessage to "IntentControl").</summary>
        internal static void DeliverAnswers()
        {
            KeyValuePair<string, string>[] list;
            lock (s_Answers)
            {
                list = s_Answers.ToArray();
                s_Answers.Clear();
            }
            foreach (KeyValuePair<string, string> answer in list)
            {
                GameObject target = GameObject.Find(Receiver);
                if (target == null) Debug.LogError("SendMessage: object " + Receiver + " not found!");
                else target.SendMessage(answer.Key, answer.Value);
            }
        }

        internal static void ResetState()
        {
            lock (s_Answers) s_Answers.Clear();
            PayResult = PayCancelled;
            s_WeChatAuthStored = false;
            s_QQAuthStored = false;
        }

        [Serializable]
        class AuthAnswer
        {
            public int result;
            public string access_token;
            public string openid;
            public string nick_name;
        }

        [Serializable]
        class PayAnswer
        {
            public string payOrder;
            public int result;
            public string errorText;
        }

        [Serializable]
        class MessageAnswer
        {
            public int type;
            public string message;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored here, so constructing one never fails, whereas Unity resolves
        /// the Java class at construction and throws if it cannot be found.
        /// </summary>
        public AndroidJavaClass(string className) { }
    }
}
