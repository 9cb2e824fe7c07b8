/*
 * Turns a JSON string into an object of the caller's chosen type using JavaScriptSerializer.
 */
using System.Web.Script.Serialization;

namespace VALRIDORPartnerConnect.CommonUtility
{
    public class Common
    {
        public static T JSONDeSerialize<T>(string json)
        {
            return new JavaScriptSerializer().Deserialize<T>(json);
        }
    }
}
