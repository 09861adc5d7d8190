namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;

    public partial class Quote
    {
        private string _author;

        private string _id;

        private string _text;

        /// <summary>
        /// The author the quoted.
        /// </summary>
        public string Author
        {
            get { return this._author; }
            set { this._author = value; }
        }

        /// <summary>
        /// The id for the requested item.
        /// </summary>
        public string Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// The text for the quote. This will often contain linefeeds etc so to preserve
        /// the layout should be displayed on the output as is.
        /// </summary>
        public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the Quote class.
        /// </summary>
        public Quote() { }

        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(JToken inputObject)
        {
            // Every field is optional here; a missing key leaves the property null on a fresh
            // instance.
            if (inputObject != null && inputObject.Type != JTokenType.Null)
            {
                JToken authorValue = inputObject["Author"];
                if (authorValue != null && authorValue.Type != JTokenType.Null)
                {
                    Author = ((string)authorValue);
                }
                JToken idValue = inputObject["Id"];
                if (idValue != null && idValue.Type != JTokenType.Null)
                {
                    Id = ((string)idValue);
                }
                JToken textValue = inputObject["Text"];
                if (textValue != null && textValue.Type != JTokenType.Null)
                {
                    Text = ((string)textValue);
                }
            }
        }
    }
}
