using System;
using System.Globalization;
using System.Net;

namespace BellaRia
{
    /// <summary>
    /// Reads the current UTC from the Date header of the web server at the profile address
    /// timeUrl.
    /// </summary>
    public class GoogleTimeClient
    {
        /// <summary>
        /// Falls back to this machine's clock when the server does not answer.
        /// </summary>
        public DateTime GetUtcTime()
        {
            try
            {
                WebRequest request = WebRequest.Create(Definitions.Instance.parameters.timeUrl);
                request.Method = "HEAD";
                request.Timeout = 5000;
                using (WebResponse response = request.GetResponse())
                    return DateTime.Parse(response.Headers["Date"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            }
            catch (WebException)
            {
                return DateTime.UtcNow;
            }
        }
    }
}
