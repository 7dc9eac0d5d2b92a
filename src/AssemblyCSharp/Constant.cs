/*
 * Holds fixed settings for looking up the game balance sheet in cloud storage. It also picks which
 * ad configuration document to use, based on the device's country as reported by a native Android
 * class. The country is read again on every property access.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class Constant
    {


        //Constants for Game Balance Sheet


        public string apiKey = "YOUR_APP42_API_KEY";
        public string secretKey = "YOUR_APP42_SECRET_KEY";
        public string gameName = "OneManArmy";
        public string collectionName = "Config_Data";
        public string dbName = "GAMEBALANCESHEET";
        public string configDocId = "5751237ce4b0220cfa7fe596";

        public string adConfigDocId
        {
            get
            {
                // Country code in ISO 3166 alpha-2 format or ISO 3166 alpha-3 format
                string country_code = GetCountryCode();

                // Matches seven countries, each in its ISO two-letter and three-letter form. The
                // comparison is case-sensitive, so a code returned as "IN" gets the default id.
                if (country_code == "bd" || country_code == "bgd" || country_code == "bt" || country_code == "btn" || country_code == "in" || country_code == "ind" ||
                    country_code == "mv" || country_code == "mdv" || country_code == "pk" || country_code == "pak" || country_code == "np" || country_code == "npl" ||
                    country_code == "lk" || country_code == "lka")
                {
                    return "578e21bae4b00ec723e0c91d";
                }
                return "57b58b90e4b03ef8099040b4";
            }
        }

        // Fetch country code from native Android
        private static string GetCountryCode()
        {
            // Calls the static Java method through a class handle that the using block disposes
            // after the call.
            using (AndroidJavaClass AndroidConnect = new AndroidJavaClass("com.solvalor.android.AndroidNative"))
            {
                return AndroidConnect.CallStatic<string>("getCountryCode");
            }
        }
    }
}
