/*
 * Provides HTTP request helpers, a certificate validation callback, a seconds-since-epoch
 * conversion and an MD5 hex digest. Both request methods go through OnHttpWebRequestHelper and
 * turn any exception into a serialized BaseMsg with Code -1 and the exception message, so callers
 * always get a JSON string back instead of a throw.
 */
namespace netpackage
{
    using System;
    using System.Net.Security;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using UnityEngine;

    public partial class HttpTools : MonoBehaviour
    {
        public enum emHttpMethod
        {
            POST,
            GET
        }

        public static HttpTools instance;

        private static byte[] m_cbKeys = new byte[256];

        public void Awake()
        {
            // The first component to wake keeps the static slot; later ones leave it unchanged.
            if(instance == null)
                instance = this;
        }

        public string OnHttpWebPostRequest(string szUrl, string szPostBody)
        {
            try {
                return this.OnHttpWebRequestHelper(szUrl, HttpTools.emHttpMethod.POST, szPostBody);
            }
            catch(Exception ex) {
                return Newtonsoft.Json.JsonConvert.SerializeObject(new BaseMsg { Code = -1, Description = ex.Message });
            }
        }

        public string OnHttpWebGetRequestForPath(string szUrl, params string[] szPathParams)
        {
            try {
                // Each parameter is appended after a slash, so /Api/Mail with "3" and "a" gives
                // /Api/Mail/3/a.
                for(int i = 0; i < szPathParams.Length; i++) {
                    szUrl = szUrl + "/" + szPathParams[i];
                }
                return this.OnHttpWebRequestHelper(szUrl, HttpTools.emHttpMethod.GET, "");
            }
            catch(Exception ex) {
                return Newtonsoft.Json.JsonConvert.SerializeObject(new BaseMsg { Code = -1, Description = ex.Message });
            }
        }
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a certificate only when validation reported no policy errors.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private static long ConvertDateTimeToLong(DateTime time)
        {
            // Counts seconds from the Unix epoch taken in local time; the cast drops fractional
            // seconds.
            return (long)(time - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;
        }

        public static string MD5(string szInput, bool bUpper = true)
        {
            // Empty input yields an empty string rather than a digest; null passes this check.
            if(szInput == "")
                return "";
            byte[] bytes = Encoding.Default.GetBytes(szInput);
            bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);
            string str = "";
            for(int i = 0; i < bytes.Length; i++) {
                // Each byte becomes two lowercase hex digits, so 0x0a gives "0a" and the 16-byte
                // digest gives 32 characters.
                str += bytes[i].ToString("x").PadLeft(2, '0');
            }
            if(!bUpper)
                return str.ToLower();
            else
                return str.ToUpper();
        }

    }
}
