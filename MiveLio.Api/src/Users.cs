/*
 * Maps four user operations onto ApiClient.SendAsync: create (POST /api/Users), update (PUT
 * /api/Users), find by receipt (POST /api/Users/Find) and delete (DELETE /api/User/{id}). Each
 * method rejects a null argument and records it under its parameter name in the tracing
 * dictionary. It serializes the body where there is one. Create, find and delete supply a lambda
 * that builds a new User and fills it from the response document. Update passes no deserializer,
 * so its result is typed object.
 */
namespace MiveLio.Api
{
    using Models;
    using System.Collections.Generic;

    /// <summary>
    /// Users operations.
    /// </summary>
    internal partial class Users : Microsoft.Rest.IServiceOperations<ApiClient>, IUsers
    {
        /// <summary>
        /// Initializes a new instance of the Users class.
        /// </summary>
        internal Users(ApiClient client)
        {
            this.Client = client;
        }

        /// <summary>
        /// Gets a reference to the ApiClient
        /// </summary>
        public ApiClient Client { get; private set; }

        /// <summary>
        /// Creates a user.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<User>> CreateUserWithOperationResponseAsync(User apiUser, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Checked before serialization, since apiUser.SerializeJson on a null reference would
            // otherwise throw NullReferenceException instead of naming the argument.
            if (apiUser == null)
            {
                throw new System.ArgumentNullException("apiUser");
            }
            var tracingParameters = new Dictionary<string, object>();
            // The tracing dictionary holds the argument object itself, keyed by the parameter
            // name.
            tracingParameters.Add("apiUser", apiUser);
            // The reply is read into a fresh User instance, and the apiUser that was sent is not
            // changed.
            return await this.Client.SendAsync<User>(this, "CreateUserAsync", tracingParameters, "POST", "/api/Users", apiUser.SerializeJson(null), _responseDoc => { var _resultBody = new User(); _resultBody.DeserializeJson(_responseDoc); return _resultBody; }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes a user.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<User>> DeleteUserWithOperationResponseAsync(string id, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            if (id == null)
            {
                throw new System.ArgumentNullException("id");
            }
            var tracingParameters = new Dictionary<string, object>();
            tracingParameters.Add("id", id);
            // The id is URI-escaped as a single path segment, and the request carries no body. The
            // response is deserialized into a new User the same way as in create.
            return await this.Client.SendAsync<User>(this, "DeleteUserAsync", tracingParameters, "DELETE", "/api/User/" + System.Uri.EscapeDataString(id), null, _responseDoc => { var _resultBody = new User(); _resultBody.DeserializeJson(_responseDoc); return _resultBody; }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Finds the user a receipt belongs to.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<User>> FindUserWithOperationResponseAsync(Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            if (receipt == null)
            {
                throw new System.ArgumentNullException("receipt");
            }
            var tracingParameters = new Dictionary<string, object>();
            tracingParameters.Add("receipt", receipt);
            // The receipt is the JSON body of a POST, and the response is turned into a User as in
            // create.
            return await this.Client.SendAsync<User>(this, "FindUserAsync", tracingParameters, "POST", "/api/Users/Find", receipt.SerializeJson(null), _responseDoc => { var _resultBody = new User(); _resultBody.DeserializeJson(_responseDoc); return _resultBody; }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates a user.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<object>> UpdateUserWithOperationResponseAsync(User apiUser, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            if (apiUser == null)
            {
                throw new System.ArgumentNullException("apiUser");
            }
            var tracingParameters = new Dictionary<string, object>();
            tracingParameters.Add("apiUser", apiUser);
            // Unlike the other three methods, no deserializer is passed, so no User is built from
            // the reply.
            return await this.Client.SendAsync<object>(this, "UpdateUserAsync", tracingParameters, "PUT", "/api/Users", apiUser.SerializeJson(null), null, cancellationToken).ConfigureAwait(false);
        }
    }
}
