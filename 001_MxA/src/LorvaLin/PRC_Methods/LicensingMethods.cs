using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace LorvaLin.PRC_Methods
{
    /// <summary>
    /// Licence data access. The vendor's licence server is not part of this program: feedback,
    /// requests and conversions are never sent and always refused here.
    /// </summary>
    public static class LicensingMethods
    {
        /// <summary>
        /// The licence record as key/value pairs (username, usermessage, licensestatus, licensedate,
        /// verify ...), read from the file at pathOrJson or, when it starts with '{', from the text
        /// itself. An unreadable record gives no pairs.
        /// </summary>
        public static Dictionary<string, string> PRC_GetLicenseData(string pathOrJson)
        {
            try
            {
                string json = pathOrJson.TrimStart().StartsWith("{") ? pathOrJson : File.ReadAllText(pathOrJson);
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
            }
            catch (Exception)
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>Usage feedback to the licence server: not sent.</summary>
        public static void PRC_LicenseFeedback(string message) { }

        /// <summary>A licence request to the licence server: refused, with the reason as text.</summary>
        public static Task<string> PRC_RequestLicense(string email) =>
            Task.FromResult("The licence server cannot be reached from this installation; no licence was requested.");

        /// <summary>Converting a licence file through the licence server: refused (throws, nothing is written).</summary>
        public static Task<string> PRC_ConvertLicense(string licensefile) =>
            Task.FromException<string>(new InvalidOperationException("The licence server cannot be reached; the licence file was not converted."));
    }
}
