namespace MiveLio.Api
{
    using Microsoft.Rest;
    using Models;
    using System.Collections;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// IExercises operations.
    /// </summary>
    public partial interface IExercises
    {
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<System.Collections.Generic.IList<MiveLio.Api.Models.Exercise>>> GetExercisesWithOperationResponseAsync(System.Threading.CancellationToken cancellationToken = default(CancellationToken));
        /// <param name='receipt'>
        /// Needed to verify receipt
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<string>> RequestExerciseDataWithOperationResponseAsync(string id, Models.Receipt receipt, System.Threading.CancellationToken cancellationToken = default(CancellationToken));
    }
}
