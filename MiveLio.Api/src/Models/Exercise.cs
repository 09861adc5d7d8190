namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public partial class Exercise
    {
        private string _id;

        private DateTimeOffset? _published;

        private System.Collections.Generic.IList<ExerciseStep> _steps;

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
        /// The published date of the exercise.
        /// </summary>
        public DateTimeOffset? Published
        {
            get { return this._published; }
            set { this._published = value; }
        }

        /// <summary>
        /// The individual steps of an exercise.
        /// </summary>
        public System.Collections.Generic.IList<ExerciseStep> Steps
        {
            get { return this._steps; }
            set { this._steps = value; }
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
        /// Initializes a new instance of the Exercise class.
        /// </summary>
        public Exercise()
        {
            // Steps starts as an empty list so deserialization can append to it without a null
            // check.
            this.Steps = new System.Collections.Generic.List<ExerciseStep>();
        }

        /// <summary>
        /// Deserialize the object
        /// </summary>
        public virtual void DeserializeJson(JToken inputObject)
        {
            // A missing or JSON null input leaves every property at its current value instead of
            // throwing.
            if (inputObject != null && inputObject.Type != JTokenType.Null)
            {
                JToken idValue = inputObject["Id"];
                if (idValue != null && idValue.Type != JTokenType.Null)
                {
                    Id = ((string)idValue);
                }
                JToken publishedValue = inputObject["Published"];
                if (publishedValue != null && publishedValue.Type != JTokenType.Null)
                {
                    // The explicit cast throws if Published is present but not a date-compatible
                    // value.
                    Published = ((DateTimeOffset)publishedValue);
                }
                JToken stepsArray = inputObject["Steps"];
                if (stepsArray != null && stepsArray.Type != JTokenType.Null)
                {
                    // Steps are appended, not replaced, so calling DeserializeJson twice on one
                    // instance duplicates them. A non-array value throws InvalidCastException.
                    foreach (JToken stepsValue in ((JArray)stepsArray))
                    {
                        ExerciseStep exerciseStepInstance = new ExerciseStep();
                        exerciseStepInstance.DeserializeJson(stepsValue);
                        Steps.Add(exerciseStepInstance);
                    }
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
