/*
 * Gives IUsers shorter calls for create, update and find. Each awaits the matching
 * WithOperationResponseAsync method with the same arguments and returns only its Body, dropping
 * the request and response objects.
 */
namespace MiveLio.Api
{
    using Models;

    /// <summary>
    /// Extension methods for Users.
    /// </summary>
    public static partial class UsersExtensions
    {
            /// <summary>
            /// Creates a user.
            /// </summary>
            public static async System.Threading.Tasks.Task<User> CreateUserAsync(this IUsers operations, User apiUser, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // Argument checks and errors come from the Users method, so a null apiUser throws
                // before any request is made.
                var _result = await operations.CreateUserWithOperationResponseAsync(apiUser, cancellationToken).ConfigureAwait(false);
                // The status code and headers are discarded, and only the deserialized body
                // reaches the caller.
                return _result.Body;
            }

            /// <summary>
            /// Updates a user.
            /// </summary>
            public static async System.Threading.Tasks.Task<object> UpdateUserAsync(this IUsers operations, User apiUser, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                var _result = await operations.UpdateUserWithOperationResponseAsync(apiUser, cancellationToken).ConfigureAwait(false);
                return _result.Body;
            }

            /// <summary>
            /// Finds the user a receipt belongs to.
            /// </summary>
            public static async System.Threading.Tasks.Task<User> FindUserAsync(this IUsers operations, Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // The receipt is passed through unchanged, and the matching user comes back as the
                // Body of the FindUser response.
                var _result = await operations.FindUserWithOperationResponseAsync(receipt, cancellationToken).ConfigureAwait(false);
                return _result.Body;
            }
    }
}
