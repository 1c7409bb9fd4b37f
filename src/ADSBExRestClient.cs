using System.Net;
using System.Runtime.Serialization.Json;

namespace BellaRia
{
    /// <summary>
    /// GETs an address of an online service and reads its JSON reply into a [DataContract] type.
    /// </summary>
    public class ADSBExRestClient
    {
        public string EndPoint { get; set; }

        public ADSBExResponse MakeRequest()
        {
            return Get<ADSBExResponse>(EndPoint);
        }

        /// <summary>
        /// Credentials are sent as HTTP basic authentication when the service asks for them.
        /// </summary>
        public static T Get<T>(string url, ICredentials credentials = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = HttpVerb.GET.ToString();
            request.Timeout = Definitions.NetworkTimeout * 1000;
            request.Credentials = credentials;
            using (WebResponse response = request.GetResponse())
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(response.GetResponseStream());
        }
    }
}
