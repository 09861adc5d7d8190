/*
 * Creates the operations objects at construction, passing each this client, and sets BaseUri from
 * the MIVELIO_API_URL environment variable or a localhost fallback. Operation classes such as
 * Content, Quotes and Tracking send their requests through SendAsync. It joins the base URL and
 * path, applies the credentials, serializes an optional JSON body, sends the request with the
 * inherited HttpClient and wraps the reply. Tracing runs only when ServiceClientTracing is enabled
 * as the call starts. Any status other than 200 becomes an HttpOperationException that carries the
 * request and response text.
 */
namespace MiveLio.Api
{
    using Microsoft.Rest;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;

    /// <summary>
    /// Client of the app's web API; its address comes from the setting MIVELIO_API_URL.
    /// </summary>
    public partial class ApiClient : ServiceClient<ApiClient>, IApiClient
    {
        /// <summary>
        /// Base URI of the service.
        /// </summary>
        public System.Uri BaseUri { get; set; }

        /// <summary>
        /// The credentials for communicating with the endpoint
        /// </summary>
        public ServiceClientCredentials Credentials { get; set; }

        /// <summary>
        /// Gets the IContent.
        /// </summary>
        public virtual IContent Content { get; private set; }

        /// <summary>
        /// Gets the IDailyImpulses.
        /// </summary>
        public virtual IDailyImpulses DailyImpulses { get; private set; }

        /// <summary>
        /// Gets the IExercises.
        /// </summary>
        public virtual IExercises Exercises { get; private set; }

        /// <summary>
        /// Gets the IQuotes.
        /// </summary>
        public virtual IQuotes Quotes { get; private set; }

        /// <summary>
        /// Gets the ITracking.
        /// </summary>
        public virtual ITracking Tracking { get; private set; }

        /// <summary>
        /// Gets the IUsers.
        /// </summary>
        public virtual IUsers Users { get; private set; }

        /// <summary>
        /// Gets the IVideos.
        /// </summary>
        public virtual IVideos Videos { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ApiClient class.
        /// </summary>
        public ApiClient() : base()
        {
            // The operations objects are created before BaseUri is set, which works because
            // SendAsync reads this.BaseUri on every call. For the same reason, a later change to
            // BaseUri also applies to them.
            this.Content = new Content(this);
            this.DailyImpulses = new DailyImpulses(this);
            this.Exercises = new Exercises(this);
            this.Quotes = new Quotes(this);
            this.Tracking = new Tracking(this);
            this.Users = new Users(this);
            this.Videos = new Videos(this);
            // A value that is set but is not an absolute URI makes the constructor throw
            // UriFormatException.
            this.BaseUri = new System.Uri(System.Environment.GetEnvironmentVariable("MIVELIO_API_URL") ?? "http://localhost:5080/");
        }

        /// <summary>
        /// Sends one request of an operation (tracing, URL, credentials, status as in DailyImpulses); any status but 200 throws.
        /// </summary>
        internal async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<T>> SendAsync<T>(object operations, string operationName, Dictionary<string, object> tracingParameters, string method, string path, JToken requestBody, System.Func<JToken, T> deserialize, System.Threading.CancellationToken cancellationToken)
        {
            // Tracing
            bool _shouldTrace = Microsoft.Rest.ServiceClientTracing.IsEnabled;
            // The id stays null when tracing is off; every later tracing call is guarded by the
            // same flag.
            string _invocationId = null;
            if (_shouldTrace)
            {
                _invocationId = Microsoft.Rest.ServiceClientTracing.NextInvocationId.ToString();
                Microsoft.Rest.ServiceClientTracing.Enter(_invocationId, operations, operationName, tracingParameters);
            }
            // Construct URL
            var _baseUrl = this.BaseUri.AbsoluteUri;
            var _path = path;
            if (_baseUrl[_baseUrl.Length - 1] == '/')
            {
                _baseUrl = _baseUrl.Substring(0, _baseUrl.Length - 1);
            }
            // path must be non-empty, because an empty string makes this index throw
            // IndexOutOfRangeException.
            if (_path[0] == '/')
            {
                _path = _path.Substring(1);
            }
            // Only spaces are percent-encoded here; any other character goes to the Uri
            // constructor unchanged.
            string _url_str = (_baseUrl + "/" + _path).Replace(" ", "%20");
            // Create HTTP transport objects
            System.Net.Http.HttpRequestMessage _httpRequest = new System.Net.Http.HttpRequestMessage();
            _httpRequest.Method = new System.Net.Http.HttpMethod(method);
            _httpRequest.RequestUri = new System.Uri(_url_str);
            // Send Request
            if (this.Credentials != null)
            {
                // Credentials are applied to the request before any body is attached.
                cancellationToken.ThrowIfCancellationRequested();
                await this.Credentials.ProcessHttpRequestAsync(_httpRequest, cancellationToken).ConfigureAwait(false);
            }
            // Serialize Request
            string _requestContent = null;
            if (requestBody != null)
            {
                // The text is kept in _requestContent so that a failure exception can report the
                // exact body that was sent.
                _requestContent = requestBody.ToString(Newtonsoft.Json.Formatting.Indented);
                _httpRequest.Content = new System.Net.Http.StringContent(_requestContent, System.Text.Encoding.UTF8);
                _httpRequest.Content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
            }
            if (_shouldTrace)
            {
                Microsoft.Rest.ServiceClientTracing.SendRequest(_invocationId, _httpRequest);
            }
            cancellationToken.ThrowIfCancellationRequested();
            System.Net.Http.HttpResponseMessage _httpResponse = await this.HttpClient.SendAsync(_httpRequest, cancellationToken).ConfigureAwait(false);
            if (_shouldTrace)
            {
                Microsoft.Rest.ServiceClientTracing.ReceiveResponse(_invocationId, _httpResponse);
            }
            HttpStatusCode _statusCode = _httpResponse.StatusCode;
            cancellationToken.ThrowIfCancellationRequested();
            // The body is read before the status check so the error path can include the response
            // text.
            string _responseContent = await _httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
            // Only 200 counts as success, so 201 or 204 also throw.
            if ((int)_statusCode != 200)
            {
                var ex = new Microsoft.Rest.HttpOperationException();
                ex.Request = new HttpRequestMessageWrapper(_httpRequest, _requestContent);
                ex.Response = new HttpResponseMessageWrapper(_httpResponse, _responseContent);
                // No error body is parsed; callers get only the raw response text through
                // ex.Response.
                ex.Body = null;
                if (_shouldTrace)
                {
                    Microsoft.Rest.ServiceClientTracing.Error(_invocationId, ex);
                }
                throw ex;
            }
            // Create Result
            var _result = new Microsoft.Rest.HttpOperationResponse<T>();
            _result.Request = _httpRequest;
            _result.Response = _httpResponse;
            // Deserialize Response (an operation without a body passes no deserializer)
            if (deserialize != null && string.IsNullOrEmpty(_responseContent) == false)
            {
                _result.Body = deserialize(JToken.Parse(_responseContent));
            }
            if (_shouldTrace)
            {
                Microsoft.Rest.ServiceClientTracing.Exit(_invocationId, _result);
            }
            return _result;
        }
    }
}
