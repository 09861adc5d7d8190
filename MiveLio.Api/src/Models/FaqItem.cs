namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;

    public partial class FaqItem
    {
        private string _answer;

        private LinkDefinition _link;

        private string _question;

        /// <summary>
        /// The answer to a given question. This is actually Markdown (which the front end
        /// is required to render).
        /// </summary>
        public string Answer
        {
            get { return this._answer; }
            set { this._answer = value; }
        }

        /// <summary>
        /// Optional idf the item has a link.
        /// </summary>
        public LinkDefinition Link
        {
            get { return this._link; }
            set { this._link = value; }
        }

        /// <summary>
        /// The question to be asked in the general section of the FAQ.
        /// </summary>
        public string Question
        {
            get { return this._question; }
            set { this._question = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the FaqItem class.
        /// </summary>
        public FaqItem() { }

        /// <summary>
        /// Initializes a new instance of the FaqItem class.
        /// </summary>
        public FaqItem(string question, string answer) : this()
        {
            // Both values are required by this constructor; the deserializer below does not
            // enforce this and can leave either null.
            if (question == null)
            {
                throw new System.ArgumentNullException("question");
            }
            if (answer == null)
            {
                throw new System.ArgumentNullException("answer");
            }
            this.Question = question;
            this.Answer = answer;
        }

        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(JToken inputObject)
        {
            if (inputObject != null && inputObject.Type != JTokenType.Null)
            {
                JToken answerValue = inputObject["Answer"];
                if (answerValue != null && answerValue.Type != JTokenType.Null)
                {
                    Answer = ((string)answerValue);
                }
                // Link is only created when present and not null, so consumers must handle a null
                // Link.
                JToken linkValue = inputObject["Link"];
                if (linkValue != null && linkValue.Type != JTokenType.Null)
                {
                    LinkDefinition linkInstance = new LinkDefinition();
                    linkInstance.DeserializeJson(linkValue);
                    Link = linkInstance;
                }
                JToken questionValue = inputObject["Question"];
                if (questionValue != null && questionValue.Type != JTokenType.Null)
                {
                    Question = ((string)questionValue);
                }
            }
        }
    }
}
