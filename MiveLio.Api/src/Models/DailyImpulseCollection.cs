/*
 * Turns a JSON array token into a list of DailyImpulse objects, one per element in array order,
 * each filled by that element's own DeserializeJson.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiveLio.Api.Models
{
    public static class DailyImpulseCollection
    {
        public static IList<DailyImpulse> DeserializeJson(JToken inputObject)
        {
            IList<DailyImpulse> resultList = new List<DailyImpulse>();
            // The input must be a JArray; a null or JSON-null element still adds an empty
            // DailyImpulse.
            foreach (JToken listElement in ((JArray)inputObject))
            {
                DailyImpulse defaultInstance = new DailyImpulse();
                defaultInstance.DeserializeJson(listElement);
                resultList.Add(defaultInstance);
            }
            return resultList;
        }
    }
}
