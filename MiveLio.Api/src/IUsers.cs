namespace MiveLio.Api
{
    using Microsoft.Rest;
    using Models;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// IUsers operations.
    /// </summary>
    public partial interface IUsers
    {
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<Models.User>> CreateUserWithOperationResponseAsync(Models.User apiUser, System.Threading.CancellationToken cancellationToken = default(CancellationToken));
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<Models.User>> DeleteUserWithOperationResponseAsync(string id, System.Threading.CancellationToken cancellationToken = default(CancellationToken));
        /// <param name='receipt'>
        /// Pass in the original receipt back to ensure the user information is
        /// updated
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<Models.User>> FindUserWithOperationResponseAsync(Models.Receipt receipt, System.Threading.CancellationToken cancellationToken = default(CancellationToken));
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<object>> UpdateUserWithOperationResponseAsync(Models.User apiUser, System.Threading.CancellationToken cancellationToken = default(CancellationToken));
    }
}
