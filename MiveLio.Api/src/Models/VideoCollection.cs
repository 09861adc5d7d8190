/*
 * Turns a JSON array into a list of Videos, one for each element, in array order.
 */
using System.Collections.Generic;

namespace MiveLio.Api.Models
{
    /// <summary>
    /// Eine Liste von VideoItems
    /// </summary>
    public static class VideoCollection
    {
        public static IList<Video> DeserializeJson(Newtonsoft.Json.Linq.JToken inputObject)
        {
            IList<Video> result = new List<Video>();
            // Any token that is not an array makes the cast throw. A JSON null element still
            // becomes a Video with no properties set, and an empty array gives an empty list.
            foreach (Newtonsoft.Json.Linq.JToken item in ((Newtonsoft.Json.Linq.JArray)inputObject))
            {
                Video videoInstance = new Video();
                videoInstance.DeserializeJson(item);
                result.Add(videoInstance);
            }
            return result;
        }
    }
}
