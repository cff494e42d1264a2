using System;
using System.Security.Cryptography;
using System.Text;

namespace Zalretec
{
    /// <summary>
    /// Signatures and encodings for the HTTP requests and the locally stored login.
    /// Md5Sum: the values' texts joined with nothing between them, UTF-8, lowercase hex.
    /// Base64: UTF-8 unless a code page is given (0 means the default encoding).
    /// Des: key and IV are the first and last 8 bytes of MD5(key), CBC, PKCS7, Base64 text.
    /// DES3: the 16-byte MD5(key) as a two-key triple DES key, ECB, PKCS7, Base64 text.
    /// </summary>
    public static class EncryptIssue
    {
        static EncryptIssue()
        {
            // Code page 936 (GBK) is not built into .NET; the provider adds it.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public static string Md5Sum(params object[] values)
        {
            StringBuilder text = new StringBuilder();
            foreach (object value in values)
            {
                text.Append(value);
            }
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text.ToString()));
                StringBuilder hex = new StringBuilder();
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }

        public static string Base64Encrypt(string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        public static string Base64Encrypt(string s, int codePage)
        {
            return Convert.ToBase64String(Encoding.GetEncoding(codePage).GetBytes(s));
        }

        public static string Base64Decrypt(string s, int codePage)
        {
            return Encoding.GetEncoding(codePage).GetString(Convert.FromBase64String(s));
        }

        public static string DesEncrypt(string s, string key)
        {
            using (DES des = createDes(key))
            using (ICryptoTransform transform = des.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(s);
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DesDecrypt(string s, string key)
        {
            using (DES des = createDes(key))
            using (ICryptoTransform transform = des.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(s);
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DES3Encrypt(string s, string key)
        {
            using (TripleDES des3 = TripleDES.Create())
            {
                des3.Key = md5Bytes(key);
                des3.Mode = CipherMode.ECB;
                des3.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform transform = des3.CreateEncryptor())
                {
                    byte[] data = Encoding.UTF8.GetBytes(s);
                    return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }

        private static DES createDes(string key)
        {
            byte[] hash = md5Bytes(key);
            byte[] desKey = new byte[8];
            byte[] desIV = new byte[8];
            Array.Copy(hash, 0, desKey, 0, 8);
            Array.Copy(hash, 8, desIV, 0, 8);
            DES des = DES.Create();
            des.Key = desKey;
            des.IV = desIV;
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            return des;
        }

        private static byte[] md5Bytes(string key)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
        }
    }
}
