namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public partial class FaqList
    {
        private System.Collections.Generic.IList<FaqItem> _items;

        /// <summary>
        /// Not nullable, so a missing Published in the JSON leaves default(DateTimeOffset) rather
        /// than null.
        /// </summary>
        private DateTimeOffset _published;

        /// <summary>
        /// The question/answer items in the FAQ.
        /// </summary>
        public System.Collections.Generic.IList<FaqItem> Items
        {
            get { return this._items; }
            set { this._items = value; }
        }

        /// <summary>
        /// The date/time of publication for the FAQ. This value is not required to be
        /// supplied back to the service during calls to /Acknowledgments.
        /// </summary>
        public DateTimeOffset Published
        {
            get { return this._published; }
            set { this._published = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the FaqList class.
        /// </summary>
        public FaqList()
        {
            // Items starts empty so deserialization can append to it.
            this.Items = new System.Collections.Generic.List<FaqItem>();
        }

        /// <summary>
        /// Initializes a new instance of the FaqList class.
        /// </summary>
        public FaqList(System.DateTimeOffset published) : this()
        {
            this.Published = published;
        }

        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(JToken inputObject)
        {
            if (inputObject != null && inputObject.Type != JTokenType.Null)
            {
                JToken itemsArray = inputObject["Items"];
                if (itemsArray != null && itemsArray.Type != JTokenType.Null)
                {
                    // Items are appended, so deserializing twice duplicates them; a non-array
                    // value throws InvalidCastException.
                    foreach (JToken itemsValue in ((JArray)itemsArray))
                    {
                        FaqItem faqItemInstance = new FaqItem();
                        faqItemInstance.DeserializeJson(itemsValue);
                        Items.Add(faqItemInstance);
                    }
                }
                JToken publishedValue = inputObject["Published"];
                if (publishedValue != null && publishedValue.Type != JTokenType.Null)
                {
                    Published = ((DateTimeOffset)publishedValue);
                }
            }
        }
    }
}
