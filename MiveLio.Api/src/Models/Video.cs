/*
 * Holds one video entry and fills its six properties from a JSON token through DeserializeJson,
 * each from a key of the same name. Strings are copied as given, and Published is converted to a
 * DateTimeOffset. Any key that is absent or JSON null is skipped, so its property keeps its
 * previous value. VideoCollection calls this method once for each array element, building a list
 * of fresh instances.
 */
using System;

namespace MiveLio.Api.Models
{
    /// <summary>
    /// Beschreibt ein Video, z.B. in der Home-Seite
    /// </summary>
    public class Video
    {
        /// <summary>
        /// Nullable, so a video without a Published key can be told apart from one with a real
        /// date; it stays null on a fresh instance.
        /// </summary>
        private System.Nullable<DateTimeOffset> _published;
        
        private string _title;
        
        private string _subTitle;
        
        /// <summary>
        /// Stored as one combined string; nothing in this class splits it at the # into its two
        /// parts.
        /// </summary>
        private string _link;
        
        private string _id;

        private string _text;

        /// <summary>
        /// Datum der Veröffentlichung
        /// </summary>
        public System.Nullable<DateTimeOffset> Published
        {
            get { return this._published; }
            set { this._published = value; }
        }

        
        /// <summary>
        /// interner Titel
        /// </summary>
        public string Title
        {
            get { return this._title; }
            set { this._title = value; }
        }

        
        /// <summary>
        /// anzuzeigender Titel
        /// </summary>
        public string SubTitle
        {
            get { return this._subTitle; }
            set { this._subTitle = value; }
        }
        
        /// <summary>
        /// Referenz auf das Video: &lt;youtubeid&gt;#&lt;personid&gt;. Also bspw.  xj_Ru5pFAHA#234
        /// </summary>
        public string Link
        {
            get { return this._link; }
            set { this._link = value; }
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
        /// hier kann ein Begleittext mitgesendet werden, der mitangezeigt werden sollte.
        /// </summary>
        public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the Video class.
        /// </summary>
        public Video()
        {
        }
        
        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(Newtonsoft.Json.Linq.JToken inputObject)
        {
            // A null reference or a JSON null token leaves the instance as it was. VideoCollection
            // depends on this, adding such elements as Videos with every property null.
            if (((inputObject != null) 
                        && (inputObject.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
            {
                // Each key is read on its own, so the order of keys in the JSON object does not
                // matter and missing keys are simply skipped.
                Newtonsoft.Json.Linq.JToken linkValue = inputObject["Link"];
                if (((linkValue != null) 
                            && (linkValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.Link = ((string)linkValue);
                }
                Newtonsoft.Json.Linq.JToken idValue = inputObject["Id"];
                if (((idValue != null) 
                            && (idValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.Id = ((string)idValue);
                }
                Newtonsoft.Json.Linq.JToken textValue = inputObject["Text"];
                if (((textValue != null) 
                            && (textValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.Text = ((string)textValue);
                }
                Newtonsoft.Json.Linq.JToken titleValue = inputObject["Title"];
                if (((titleValue != null) 
                            && (titleValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.Title = ((string)titleValue);
                }
                Newtonsoft.Json.Linq.JToken subTitleValue = inputObject["SubTitle"];
                if (((subTitleValue != null) 
                            && (subTitleValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.SubTitle = ((string)subTitleValue);
                }
                Newtonsoft.Json.Linq.JToken publishedValue = inputObject["Published"];
                if (((publishedValue != null) 
                            && (publishedValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    // The explicit cast takes a JSON date token or a parsable date string. An
                    // unparsable string or a non-date token such as an array makes it throw, after
                    // the earlier properties have already been set.
                    this.Published = ((System.DateTimeOffset)publishedValue);
                }
            }
        }
    }
}
