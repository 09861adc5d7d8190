/*
 * Builds the JSON array for a list of tracking events, serializing each event through
 * TrackingEvent.SerializeJson.
 */
namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A list of tracking events.
    /// </summary>
    public static partial class TrackingEventCollection
    {
        /// <summary>
        /// Serialize the object
        /// </summary>
        public static JToken SerializeJson(System.Collections.Generic.IList<TrackingEvent> apiEvents, JToken outputObject)
        {
            if (outputObject == null)
            {
                outputObject = new JObject();
            }
            JArray eventsArray = null;
            // A null list returns the supplied token, or a new empty JObject if none was given.
            // Otherwise the supplied token is replaced by a new JArray, not filled.
            if (apiEvents != null)
            {
                eventsArray = new JArray();
                outputObject = eventsArray;
                foreach (var apiEventsItem in apiEvents)
                {
                    // Null entries are skipped, so a list of three events with one null gives a
                    // two-element array.
                    if (apiEventsItem != null)
                    {
                        eventsArray.Add(apiEventsItem.SerializeJson(null));
                    }
                }
            }
            return outputObject;
        }
    }
}
