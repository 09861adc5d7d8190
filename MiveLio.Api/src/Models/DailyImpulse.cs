using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiveLio.Api.Models
{
    /// <summary>
    /// A daily impulse.
    /// </summary>
    public class DailyImpulse
    {
        /// <summary>
        /// Backing fields hold the parsed values; all three stay null until set or deserialized.
        /// </summary>
        private string _id;
        
        /// <summary>
        /// Optional. Impuls ID
        /// </summary>
        public string Id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        
        private string _text;
        
        /// <summary>
        /// Optional. Impuls Text
        /// </summary>
        public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }
        
        private string _id_zenstory;
        
        /// <summary>
        /// Optional. Id of linked ZenStory
        /// </summary>
        public string Id_zenstory
        {
            get { return this._id_zenstory; }
            set { this._id_zenstory = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the DailyImpulse class.
        /// </summary>
        public DailyImpulse()
        {
        }
        
        /// <summary>
        /// Deserialize the object
        /// </summary>
        /// <param name='inputObject'>
        /// </param>
        public virtual void DeserializeJson(JToken inputObject)
        {
            // A null or JSON-null token leaves the instance unchanged, so every property keeps its
            // earlier value or null.
            if (inputObject != null && inputObject.Type != JTokenType.Null)
            {
                JToken idValue = inputObject["Id"];
                // Each field is set only when present and non-null; missing keys never clear a
                // value set before the call.
                if (idValue != null && idValue.Type != JTokenType.Null)
                {
                    Id = ((string)idValue);
                }
                JToken textValue = inputObject["Text"];
                if (textValue != null && textValue.Type != JTokenType.Null)
                {
                    Text = ((string)textValue);
                }
                // The JSON key is "Id_linkedZenStory", not the property name, so renaming either
                // side breaks the mapping.
                JToken id_zenstoryValue = inputObject["Id_linkedZenStory"];
                if (id_zenstoryValue != null && id_zenstoryValue.Type != JTokenType.Null)
                {
                    Id_zenstory = ((string)id_zenstoryValue);
                }
            }
        }
    }
}
