/*
 * Wraps two exercise endpoints around ApiClient.SendAsync. Each call hands it an operation name, a
 * tracing dictionary of the arguments, the HTTP verb, a relative path, an optional JSON body and a
 * function that turns the response document into the result. GET /api/Exercises yields a list
 * through ExerciseCollection.DeserializeJson. POST /api/Exercise/{id}/Data sends a receipt and
 * reads the reply as a plain string link.
 */
namespace MiveLio.Api
{
    using Models;
    using System.Collections.Generic;

    /// <summary>
    /// Exercises operations.
    /// </summary>
    internal partial class Exercises : Microsoft.Rest.IServiceOperations<ApiClient>, IExercises
    {
        /// <summary>
        /// Initializes a new instance of the Exercises class.
        /// </summary>
        internal Exercises(ApiClient client)
        {
            this.Client = client;
        }

        /// <summary>
        /// Gets a reference to the ApiClient
        /// </summary>
        public ApiClient Client { get; private set; }

        /// <summary>
        /// Gets all exercises.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<IList<Exercise>>> GetExercisesWithOperationResponseAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            var tracingParameters = new Dictionary<string, object>();
            // No body is sent, and the static ExerciseCollection.DeserializeJson method group
            // converts the response document straight into the list.
            return await this.Client.SendAsync<IList<Exercise>>(this, "GetExercisesAsync", tracingParameters, "GET", "/api/Exercises", null, ExerciseCollection.DeserializeJson, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A download link for the content of a specific exercise.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<string>> RequestExerciseDataWithOperationResponseAsync(string id, Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Both checks run before any request, so a null argument throws ArgumentNullException
            // naming it and nothing is sent.
            if (id == null)
            {
                throw new System.ArgumentNullException("id");
            }
            if (receipt == null)
            {
                throw new System.ArgumentNullException("receipt");
            }
            var tracingParameters = new Dictionary<string, object>();
            tracingParameters.Add("id", id);
            tracingParameters.Add("receipt", receipt);
            // The id is escaped before it enters the path, so "a/b" becomes "a%2Fb" and stays one
            // segment. The receipt travels as the JSON body, and the reply document is cast
            // directly to string.
            return await this.Client.SendAsync<string>(this, "RequestExerciseDataAsync", tracingParameters, "POST", "/api/Exercise/" + System.Uri.EscapeDataString(id) + "/Data", receipt.SerializeJson(null), _responseDoc => (string)_responseDoc, cancellationToken).ConfigureAwait(false);
        }
    }
}
