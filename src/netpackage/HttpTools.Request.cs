namespace netpackage
{
    using System.IO;
    using System.Net;
    using System.Text;

    public partial class HttpTools
    {
        /// <summary>
        /// The game server's address, set on the object; every request's path is joined to it.
        /// </summary>
        public string serverUrl = GlobalParamer.HTTP_DEFAULT_URL;

        /// <summary>
        /// Sends the request and returns the reply's text; a POST sends the body as JSON.
        /// </summary>
        public string OnHttpWebRequestHelper(string szUrl, emHttpMethod method, string szBody)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverUrl + szUrl);
            request.Method = method.ToString();
            request.ServerCertificateValidationCallback = CheckValidationResult;
            if (method == emHttpMethod.POST)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(szBody);
                request.ContentType = "application/json";
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
