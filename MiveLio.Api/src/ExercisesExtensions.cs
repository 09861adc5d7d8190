/*
 * Extension methods on IExercises each await the matching ...WithOperationResponseAsync call and
 * return only its Body, dropping the request and response objects. Nothing is caught here, so any
 * exception from the operation reaches the caller unchanged.
 */
namespace MiveLio.Api
{
    using Models;

    /// <summary>
    /// Extension methods for Exercises.
    /// </summary>
    public static partial class ExercisesExtensions
    {
            /// <summary>
            /// Gets all exercises.
            /// </summary>
            public static async System.Threading.Tasks.Task<System.Collections.Generic.IList<Exercise>> GetExercisesAsync(this IExercises operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                var _result = await operations.GetExercisesWithOperationResponseAsync(cancellationToken).ConfigureAwait(false);
                // The HTTP details are discarded; callers that need the status code or headers
                // should call the WithOperationResponse method directly.
                return _result.Body;
            }

            /// <summary>
            /// A download link for the content of a specific exercise.
            /// </summary>
            public static async System.Threading.Tasks.Task<string> RequestExerciseDataAsync(this IExercises operations, string id, Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // id and receipt are not checked here and go to the operation as given.
                var _result = await operations.RequestExerciseDataWithOperationResponseAsync(id, receipt, cancellationToken).ConfigureAwait(false);
                return _result.Body;
            }
    }
}
