/*
 * Represents a user, including anonymous ones, and moves it to and from JSON with a matching pair
 * of methods. SerializeJson writes each property under its own name, and DeserializeJson reads the
 * same keys back, so serializing and then deserializing gives the same property values. Both skip
 * string and date properties that are null or absent. ReceiveMail is always written and always
 * read, which makes it the one key DeserializeJson must find.
 */
using System;

namespace MiveLio.Api.Models
{
    /// <summary>
    /// Beschreibt einen Benutzer Entität einschließlich der Anonymen
    /// </summary>
    public class User
    {
        private string _email;
        
        private string _id;
        
        private string _name;
        
        /// <summary>
        /// A plain bool with no null state, so an unset user reads as false.
        /// </summary>
        private bool _receivemail;
        
        /// <summary>
        /// Null means no start is known; SerializeJson then omits the PremiumSince key instead of
        /// writing JSON null.
        /// </summary>
        private Nullable<DateTimeOffset> _premiumSince;
        
        private Nullable<DateTimeOffset> _premiumUntil;
        
        /// <summary>
        /// Email des Benutzers
        /// </summary>
        public string Email
        {
            get { return this._email; }
            set { this._email = value; }
        }
        
        /// <summary>
        /// GUID<br />
        /// als EMail<br />
        /// Bei anonymen Nutzern wird hier die Geräte-GUID eingetragen.
        /// </summary>
        public string Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// Name des Benutzers
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        
        /// <summary>
        /// werden Emails gewünscht?
        /// </summary>
        public bool ReceiveMail
        {
            get { return this._receivemail; }
            set { this._receivemail = value; }
        }
        
        /// <summary>
        /// The Abo started
        /// </summary>
        public Nullable<DateTimeOffset> PremiumSince
        {
            get { return this._premiumSince; }
            set { this._premiumSince = value; }
        }
        
        /// <summary>
        /// The Abo ends (is valid till)
        /// </summary>
        public Nullable<DateTimeOffset> PremiumUntil
        {
            get { return this._premiumUntil; }
            set { this._premiumUntil = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the User class.
        /// </summary>
        public User()
        {
        }
        
        /// <summary>
        /// Serialize the object
        /// </summary>
        public virtual Newtonsoft.Json.Linq.JToken SerializeJson(Newtonsoft.Json.Linq.JToken outputObject)
        {
            // A null argument yields a fresh JObject. A passed-in object is written into and
            // returned, so keys with the same names are overwritten and any other keys stay.
            if ((outputObject == null))
            {
                outputObject = new Newtonsoft.Json.Linq.JObject();
            }
            // Null strings are skipped rather than written as JSON null, so when an existing
            // object is reused, an old Email value under that key survives.
            if ((this.Email != null))
            {
                outputObject["Email"] = this.Email;
            }
            if ((this.Id != null))
            {
                outputObject["Id"] = this.Id;
            }
            if ((this.Name != null))
            {
                outputObject["Name"] = this.Name;
            }
            // Written unconditionally because the bool always has a value; DeserializeJson depends
            // on finding this key.
            outputObject["ReceiveMail"] = this.ReceiveMail;
            if ((this.PremiumSince != null))
            {
                // Stored as a DateTimeOffset value, so its offset is kept for the return trip
                // through DeserializeJson's cast.
                outputObject["PremiumSince"] = this.PremiumSince.Value;
            }
            if ((this.PremiumUntil != null))
            {
                outputObject["PremiumUntil"] = this.PremiumUntil.Value;
            }
            return outputObject;
        }
        
        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(Newtonsoft.Json.Linq.JToken inputObject)
        {
            // A null reference or JSON null input changes nothing, ReceiveMail included.
            if (((inputObject != null) 
                        && (inputObject.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
            {
                Newtonsoft.Json.Linq.JToken emailValue = inputObject["Email"];
                if (((emailValue != null) 
                            && (emailValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.Email = ((string)emailValue);
                }
                Newtonsoft.Json.Linq.JToken idValue = inputObject["Id"];
                if (((idValue != null) 
                            && (idValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.Id = ((string)idValue);
                }
                Newtonsoft.Json.Linq.JToken nameValue = inputObject["Name"];
                if (((nameValue != null) 
                            && (nameValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.Name = ((string)nameValue);
                }
                // Unlike the other keys, ReceiveMail is read without a presence check. The input
                // must therefore hold a boolean-convertible value here, because the bool cast
                // throws when the key is missing or JSON null. Convert.ToBoolean of a bool returns
                // it unchanged.
                this.ReceiveMail = Convert.ToBoolean(((bool)inputObject["ReceiveMail"]));
                Newtonsoft.Json.Linq.JToken premiumSinceValue = inputObject["PremiumSince"];
                if (((premiumSinceValue != null) 
                            && (premiumSinceValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    // Newtonsoft's cast accepts a date token as well as a parsable date string;
                    // text that is not a date makes it throw, leaving the properties read before
                    // it already set.
                    this.PremiumSince = ((System.DateTimeOffset)premiumSinceValue);
                }
                Newtonsoft.Json.Linq.JToken premiumUntilValue = inputObject["PremiumUntil"];
                if (((premiumUntilValue != null) 
                            && (premiumUntilValue.Type != Newtonsoft.Json.Linq.JTokenType.Null)))
                {
                    this.PremiumUntil = ((System.DateTimeOffset)premiumUntilValue);
                }
            }
        }
    }
}
