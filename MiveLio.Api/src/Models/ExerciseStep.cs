namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public partial class ExerciseStep
    {
        private string _id;

        private string _audioFile;

        private string _description;

        private System.Collections.Generic.IList<string> _imageFiles;

        private string _subTitle;

        private string _title;

        /// <summary>
        /// The id for the requested item.
        /// </summary>
        public string Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// The name of the audio file containing the spoken version of this step's:
        /// Title, SubTitle and Description.
        /// </summary>
        public string AudioFile
        {
            get { return this._audioFile; }
            set { this._audioFile = value; }
        }

        /// <summary>
        /// The description of the step. This is read out for long press as well as in the
        /// audio preview.
        /// </summary>
        public string Description
        {
            get { return this._description; }
            set { this._description = value; }
        }

        /// <summary>
        /// The image files for the step. There are multiple images supplied to allow for
        /// different device resolutions.
        /// </summary>
        public System.Collections.Generic.IList<string> ImageFiles
        {
            get { return this._imageFiles; }
            set { this._imageFiles = value; }
        }

        /// <summary>
        /// The subheading of the exercise.
        /// </summary>
        public string SubTitle
        {
            get { return this._subTitle; }
            set { this._subTitle = value; }
        }

        /// <summary>
        /// The title of the exercise.
        /// </summary>
        public string Title
        {
            get { return this._title; }
            set { this._title = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the ExerciseStep class.
        /// </summary>
        public ExerciseStep()
        {
            // ImageFiles starts empty so deserialization can append without a null check.
            this.ImageFiles = new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(JToken inputObject)
        {
            // Missing keys and JSON nulls leave the matching property unchanged, so a partial
            // object keeps earlier or default values.
            if (inputObject != null && inputObject.Type != JTokenType.Null)
            {
                JToken audioFileValue = inputObject["AudioFile"];
                if (audioFileValue != null && audioFileValue.Type != JTokenType.Null)
                {
                    AudioFile = ((string)audioFileValue);
                }
                JToken descriptionValue = inputObject["Description"];
                if (descriptionValue != null && descriptionValue.Type != JTokenType.Null)
                {
                    Description = ((string)descriptionValue);
                }
                JToken imageFilesArray = inputObject["ImageFiles"];
                if (imageFilesArray != null && imageFilesArray.Type != JTokenType.Null)
                {
                    // Images are appended to whatever is already in the list, so repeated
                    // deserialization on one instance duplicates entries. A non-array value throws
                    // InvalidCastException.
                    foreach (JToken imageFilesValue in ((JArray)imageFilesArray))
                    {
                        ImageFiles.Add(((string)imageFilesValue));
                    }
                }
                JToken subTitleValue = inputObject["SubTitle"];
                if (subTitleValue != null && subTitleValue.Type != JTokenType.Null)
                {
                    SubTitle = ((string)subTitleValue);
                }
                JToken titleValue = inputObject["Title"];
                if (titleValue != null && titleValue.Type != JTokenType.Null)
                {
                    Title = ((string)titleValue);
                }
                // Id is read last; the order of keys does not matter because each is looked up by
                // name.
                JToken idValue = inputObject["Id"];
                if (idValue != null && idValue.Type != JTokenType.Null)
                {
                    Id = ((string)idValue);
                }
            }
        }
    }
}
