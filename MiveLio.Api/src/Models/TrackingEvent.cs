namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Linq;

    /// <summary>
    /// Represents a tracking event from the user.
    /// </summary>
    public partial class TrackingEvent
    {
        private string _data;

        private string _name;

        private DateTimeOffset? _recorded;

        /// <summary>
        /// Arbitrary event data (such as exercise ID for exercise actions).
        /// </summary>
        public string Data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        /// <summary>
        /// The name of the event being recorded.
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// The date/time the event was recorded.
        /// </summary>
        public DateTimeOffset? Recorded
        {
            get { return this._recorded; }
            set { this._recorded = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the TrackingEvent class.
        /// </summary>
        public TrackingEvent() { }

        /// <summary>
        /// Initializes a new instance of the TrackingEvent class.
        /// </summary>
        public TrackingEvent(string name) : this()
        {
            if (name == null)
            {
                throw new System.ArgumentNullException("name");
            }
            this.Name = name;
        }

        /// <summary>
        /// Serialize the object
        /// </summary>
        public virtual JToken SerializeJson(JToken outputObject)
        {
            if (outputObject == null)
            {
                outputObject = new JObject();
            }
            // Name is required on the wire; Data and Recorded are written only when set, so unset
            // values are omitted rather than sent as null.
            if (this.Name == null)
            {
                throw new System.ArgumentNullException("Name");
            }
            if (this.Data != null)
            {
                outputObject["Data"] = this.Data;
            }
            if (this.Name != null)
            {
                outputObject["Name"] = this.Name;
            }
            if (this.Recorded != null)
            {
                // Written as a JSON date value, not a preformatted string.
                outputObject["Recorded"] = this.Recorded;
            }
            return outputObject;
        }
    }
}
