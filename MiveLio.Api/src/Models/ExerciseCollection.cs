/*
 * Turns a JSON array of exercise objects into a list of Exercise instances in array order, each
 * filled by Exercise.DeserializeJson.
 */
namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Collections;
    using System.Collections.Generic;

    public static partial class ExerciseCollection
    {
        /// <summary>
        /// Deserialize the object
        /// </summary>
        public static System.Collections.Generic.IList<Exercise> DeserializeJson(JToken inputObject)
        {
            System.Collections.Generic.IList<Exercise> exercisesCollection = new System.Collections.Generic.List<Exercise>();
            // An empty array gives an empty list; a token that is not an array fails this cast.
            foreach (JToken exercisesCollectionValue in ((JArray)inputObject))
            {
                // A fresh instance per element matters because DeserializeJson appends to Steps
                // rather than replacing it.
                Exercise exerciseInstance = new Exercise();
                exerciseInstance.DeserializeJson(exercisesCollectionValue);
                exercisesCollection.Add(exerciseInstance);
            }
            return exercisesCollection;
        }
    }
}
