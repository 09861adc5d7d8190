namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;

    public partial class LinkDefinition
    {
        private string _targetId;

        private string _title;

        /// <summary>
        /// Gets or sets external target identifier - if this is an 11 character
        /// alpha-numeric value, it is a link to a YouTube video, otherwise it is a URI of
        /// some description.
        /// </summary>
        public string TargetId
        {
            get { return this._targetId; }
            set { this._targetId = value; }
        }

        /// <summary>
        /// Title of link.
        /// </summary>
        public string Title
        {
            get { return this._title; }
            set { this._title = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the LinkDefinition class.
        /// </summary>
        public LinkDefinition() { }

        /// <summary>
        /// Initializes a new instance of the LinkDefinition class.
        /// </summary>
        public LinkDefinition(string title, string targetId) : this()
        {
            // Both values are required by this constructor; the parameterless constructor and the
            // deserializer can leave either one null.
            if (title == null)
            {
                throw new System.ArgumentNullException("title");
            }
            if (targetId == null)
            {
                throw new System.ArgumentNullException("targetId");
            }
            this.Title = title;
            this.TargetId = targetId;
        }

        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(JToken inputObject)
        {
            if (inputObject != null && inputObject.Type != JTokenType.Null)
            {
                // Missing keys keep the current values, so a fresh instance may end with a null
                // TargetId or Title.
                JToken targetIdValue = inputObject["TargetId"];
                if (targetIdValue != null && targetIdValue.Type != JTokenType.Null)
                {
                    TargetId = ((string)targetIdValue);
                }
                JToken titleValue = inputObject["Title"];
                if (titleValue != null && titleValue.Type != JTokenType.Null)
                {
                    Title = ((string)titleValue);
                }
            }
        }
    }
}
