/*
 * Holds one announcement and fills it from a JSON token through DeserializeJson, which copies five
 * keys into string properties. Each key is read on its own. A key that is absent or JSON null
 * leaves the matching property at its current value, so on a fresh instance that property stays
 * null. No value is checked or converted beyond the string cast, and the only JSON path in this
 * class is the read path.
 */
using System;

namespace MiveLio.Api.Models
{
    /// <summary>
    /// Beschreibt eine Ankündigung
    /// </summary>
    public class Announcement
    {
        private string _title;
        
        private string _id;
        
        private string _text;
        
        private string _imagefilename;
                
        /// <summary>
        /// Kept as the raw string taken from JSON; nothing here parses it into a date or checks its
        /// format.
        /// </summary>
        private string _releasedatum;
        
        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get { return this._title; }
            set { this._title = value; }
        }

        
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

        public string ImageFileName
        {
            get { return this._imagefilename; }
            set { this._imagefilename = value; }
        }
        
        /// <summary>
        /// Das Datum, ab dem die Meldung angezeigt werden kann.<br/>
        /// </summary>
        public string ReleaseDatum
        {
            get { return this._releasedatum; }
            set { this._releasedatum = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the Announcement class.
        /// </summary>
        public Announcement()
        {
        }
        
        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(Newtonsoft.Json.Linq.JToken inputObject)
        {
            // A null reference or a JSON null token leaves every property untouched rather than
            // resetting it.
            if (((inputObject != null) 
                        && (inputObject.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
            {
                // The title comes from the key AnnTitle, not Title, while every other property is
                // read from a key of its own name; e.g. {"AnnTitle":"Hi","Title":"X"} sets Title
                // to Hi and ignores X.
                Newtonsoft.Json.Linq.JToken titleValue = inputObject["AnnTitle"];
                if (((titleValue != null) 
                            && (titleValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    // Newtonsoft's string cast also turns a number token into its text, e.g. 5
                    // becomes "5", while an object or array token makes the cast throw.
                    this.Title = ((string)titleValue);
                }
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
                
                Newtonsoft.Json.Linq.JToken releaseDatumValue = inputObject["ReleaseDatum"];
                if (((releaseDatumValue != null) && (releaseDatumValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.ReleaseDatum = ((string)releaseDatumValue);
                }
                Newtonsoft.Json.Linq.JToken imageFileNameValue = inputObject["ImageFileName"];
                if (((imageFileNameValue != null) && (imageFileNameValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.ImageFileName = ((string)imageFileNameValue);
                }
            }
        }
    }
}
