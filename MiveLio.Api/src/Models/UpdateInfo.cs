/*
 * Holds one update notice and fills its three string properties from a JSON token through
 * DeserializeJson, which reads the keys Id, Text and ReleaseNo. A key that is missing or JSON null
 * is skipped, so the property keeps whatever it held before.
 */
using System;

namespace MiveLio.Api.Models
{
    /// <summary>
    /// Beschreibt ein Update
    /// </summary>
    public class UpdateInfo
    {
        private string _id;


        private string _text;

        /// <summary>
        /// The release number is stored as text; this class does no parsing or version comparison,
        /// so a value like 2.10 stays the literal string.
        /// </summary>
        private string _releaseno;

        /// <summary>
        /// GUID
        /// </summary>
        public string Id
        {
            get { return this._id; }
            set { this._id = value; }
        }


        /// <summary>
        /// anzuzeigender Text
        /// </summary>
        public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }


        /// <summary>
        /// Release (Maximale Version)
        /// </summary>
        public string ReleaseNo
        {
            get { return this._releaseno; }
            set { this._releaseno = value; }
        }

        /// <summary>
        /// Initializes a new instance of the UpdateInfo class.
        /// </summary>
        public UpdateInfo()
        {
        }

        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(Newtonsoft.Json.Linq.JToken inputObject)
        {
            // Calling this on a null reference or a JSON null token does nothing. Calling it twice
            // merges the inputs, because keys found later overwrite values and absent keys keep
            // the earlier ones.
            if (((inputObject != null)
                        && (inputObject.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
            {
                Newtonsoft.Json.Linq.JToken idValue = inputObject["Id"];
                if (((idValue != null)
                            && (idValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.Id = ((string)idValue);
                }
                Newtonsoft.Json.Linq.JToken textValue = inputObject["Text"];
                if (((textValue != null) && (textValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.Text = ((string)textValue);
                }
                Newtonsoft.Json.Linq.JToken releaseNoValue = inputObject["ReleaseNo"];
                if (((releaseNoValue != null) && (releaseNoValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.ReleaseNo = ((string)releaseNoValue);
                }
            }
        }
    }
}
