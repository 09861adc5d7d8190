namespace MiveLio.Api
{
    using Microsoft.Rest;
    using Models;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// DailyImpulses operations.
    /// </summary>
    internal partial class DailyImpulses : Microsoft.Rest.IServiceOperations<ApiClient>, IDailyImpulses
    {
        /// <summary>
        /// Initializes a new instance of the DailyImpulses class.
        /// </summary>
        /// <param name='client'>
        /// Reference to the service client.
        /// </param>
        internal DailyImpulses(ApiClient client)
        {
            // Every request reads BaseUri, Credentials and HttpClient from this client at call
            // time, so changes to it affect later calls.
            this.Client = client;
        }

        /// <summary>
        /// Gets a reference to the ApiClient
        /// </summary>
        public ApiClient Client { get; private set; }

        /// <summary>
        /// Gets the daily impulses for today (and a month ahead).
        /// </summary>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        /// <exception cref="Microsoft.Rest.HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <return>
        /// A response object containing the response body and response headers.
        /// </return>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<System.Collections.Generic.IList<DailyImpulse>>> GetDailyImpulsesWithOperationResponseAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Tracing
            bool _shouldTrace = Microsoft.Rest.ServiceClientTracing.IsEnabled;
            // Stays null when tracing is off; every tracing call below is guarded by the same
            // flag, so it is never used while null.
            string _invocationId = null;
            if (_shouldTrace)
            {
                _invocationId = Microsoft.Rest.ServiceClientTracing.NextInvocationId.ToString();
                Dictionary<string, object> tracingParameters = new Dictionary<string, object>();
                Microsoft.Rest.ServiceClientTracing.Enter(_invocationId, this, "GetDailyImpulsesAsync", tracingParameters);
            }
            // Construct URL
            var _baseUrl = this.Client.BaseUri.AbsoluteUri;
            var _path = "";
            _path += "/api/DailyImpulses";
            // AbsoluteUri of an absolute Uri is never empty, so indexing the last character does
            // not throw.
            if (_baseUrl[_baseUrl.Length - 1] == '/')
            {
                _baseUrl = _baseUrl.Substring(0, _baseUrl.Length - 1);
            }
            if (_path[0] == '/')
            {
                _path = _path.Substring(1);
            }
            // Only spaces are escaped here; the fixed path needs no other escaping.
            string _url_str = (_baseUrl + "/" + _path).Replace(" ", "%20");
            // Create HTTP transport objects
            System.Net.Http.HttpRequestMessage _httpRequest = new System.Net.Http.HttpRequestMessage();
            _httpRequest.Method = new System.Net.Http.HttpMethod("GET");
            _httpRequest.RequestUri = new System.Uri(_url_str);
            // Send Request
            if (Client.Credentials != null)
            {
                // Checked before credentials run so a cancelled call does no authentication work.
                cancellationToken.ThrowIfCancellationRequested();
                await Client.Credentials.ProcessHttpRequestAsync(_httpRequest, cancellationToken).ConfigureAwait(false);
            }
            if (_shouldTrace)
            {
                Microsoft.Rest.ServiceClientTracing.SendRequest(_invocationId, _httpRequest);
            }
            cancellationToken.ThrowIfCancellationRequested();
            System.Net.Http.HttpResponseMessage _httpResponse = await this.Client.HttpClient.SendAsync(_httpRequest, cancellationToken).ConfigureAwait(false);
            if (_shouldTrace)
            {
                Microsoft.Rest.ServiceClientTracing.ReceiveResponse(_invocationId, _httpResponse);
            }
            // Cancellation is checked again after the response arrives but before the body is
            // read, so a cancelled call may still have reached the server.
            HttpStatusCode _statusCode = _httpResponse.StatusCode;
            cancellationToken.ThrowIfCancellationRequested();
            string _responseContent = await _httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
            // Any status other than 200, including other 2xx codes, is treated as a failure; the
            // error body travels in the exception's Response.Content, not in Body.
            if ((int)_statusCode != 200)
            {
                var ex = new Microsoft.Rest.HttpOperationException();
                ex.Request = new HttpRequestMessageWrapper(_httpRequest, null);
                ex.Response = new HttpResponseMessageWrapper(_httpResponse, _responseContent);
                ex.Body = null;
                if (_shouldTrace)
                {
                    Microsoft.Rest.ServiceClientTracing.Error(_invocationId, ex);
                }
                throw ex;
            }
            // Create Result
            var _result = new Microsoft.Rest.HttpOperationResponse<System.Collections.Generic.IList<DailyImpulse>>();
            _result.Request = _httpRequest;
            _result.Response = _httpResponse;
            // Deserialize Response
            if ((int)_statusCode == 200)
            {
                // Starts as an empty list so an empty or missing body yields an empty list rather
                // than null.
                System.Collections.Generic.IList<DailyImpulse> _resultBody = new System.Collections.Generic.List<DailyImpulse>();
                JToken _responseDoc = null;
                if (string.IsNullOrEmpty(_responseContent) == false)
                {
                    // Throws a JsonReaderException on malformed JSON; that is not wrapped in an
                    // HttpOperationException.
                    _responseDoc = JToken.Parse(_responseContent);
                }
                if (_responseDoc != null)
                {
                    // DailyImpulseCollection decides how the parsed token maps to the list,
                    // including what a non-array token does.
                    _resultBody = DailyImpulseCollection.DeserializeJson(_responseDoc);
                }
                _result.Body = _resultBody;
            }
            if (_shouldTrace)
            {
                Microsoft.Rest.ServiceClientTracing.Exit(_invocationId, _result);
            }
            return _result;
        }

        /// <summary>
        /// A download link for text body of a specific daily impulse. You need to make a
        /// request for downloadData as an HTTP POST. On iOS you can use the latest receipt
        /// data that comes from an in-app purchase. See Apple's developer documentation
        /// on this at
        /// https://developer.apple.com/library/ios/releasenotes/General/ValidateAppStoreReceipt/Chapters/ReceiptFields.html#//apple_ref/doc/uid/TP40010573-CH106-SW1.
        /// </summary>
        /// <param name='id'>
        /// The id for the requested item.
        /// </param>
        /// <param name='receipt'>
        /// The receipt for this request. This should be the content of the receipt as
        /// returned by iOS as a Base64 encoded string.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when a required parameter is null
        /// </exception>
        /// <exception cref="Microsoft.Rest.HttpOperationException">
        /// Thrown when the operation returned an invalid status code
        /// </exception>
        /// <return>
        /// A response object containing the response body and response headers.
        /// </return>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<string>> RequestDailyImpulseDataWithOperationResponseAsync(string id, Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Both arguments are required before any tracing or network work, so a missing
            // argument never produces a request.
            if (id == null)
            {
                throw new System.ArgumentNullException("id");
            }
            if (receipt == null)
            {
                throw new System.ArgumentNullException("receipt");
            }
            // Tracing
            bool _shouldTrace = Microsoft.Rest.ServiceClientTracing.IsEnabled;
            string _invocationId = null;
            if (_shouldTrace)
            {
                _invocationId = Microsoft.Rest.ServiceClientTracing.NextInvocationId.ToString();
                Dictionary<string, object> tracingParameters = new Dictionary<string, object>();
                tracingParameters.Add("id", id);
                // With tracing on, the whole receipt object, including the user id and receipt
                // data, is handed to the tracing listeners.
                tracingParameters.Add("receipt", receipt);
                Microsoft.Rest.ServiceClientTracing.Enter(_invocationId, this, "RequestDailyImpulseDataAsync", tracingParameters);
            }
            // Construct URL
            var _baseUrl = this.Client.BaseUri.AbsoluteUri;
            var _path = "";
            _path += "/api/DailyImpulse/";
            // The id is escaped as one path segment, so a "/" or "?" in it cannot change the
            // route; for id "a b/c" the segment becomes "a%20b%2Fc".
            _path += System.Uri.EscapeDataString(id);
            _path += "/Data";
            if (_baseUrl[_baseUrl.Length - 1] == '/')
            {
                _baseUrl = _baseUrl.Substring(0, _baseUrl.Length - 1);
            }
            if (_path[0] == '/')
            {
                _path = _path.Substring(1);
            }
            string _url_str = (_baseUrl + "/" + _path).Replace(" ", "%20");
            // Create HTTP transport objects
            System.Net.Http.HttpRequestMessage _httpRequest = new System.Net.Http.HttpRequestMessage();
            _httpRequest.Method = new System.Net.Http.HttpMethod("POST");
            _httpRequest.RequestUri = new System.Uri(_url_str);
            // Send Request
            if (Client.Credentials != null)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await Client.Credentials.ProcessHttpRequestAsync(_httpRequest, cancellationToken).ConfigureAwait(false);
            }
            // Serialize Request
            string _requestContent = null;
            // Always true after the check at the top, so the body is always sent.
            if(receipt != null)
            {
                // SerializeJson throws ArgumentNullException if ReceiptData or UserId is null,
                // before anything is sent.
                _requestContent = receipt.SerializeJson(null).ToString(Newtonsoft.Json.Formatting.Indented);
                _httpRequest.Content = new System.Net.Http.StringContent(_requestContent, System.Text.Encoding.UTF8);
                // The content type is replaced after StringContent is built so it is plain
                // application/json without the charset StringContent adds.
                _httpRequest.Content.Headers.ContentType =System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
            }
            if (_shouldTrace)
            {
                Microsoft.Rest.ServiceClientTracing.SendRequest(_invocationId, _httpRequest);
            }
            cancellationToken.ThrowIfCancellationRequested();
            System.Net.Http.HttpResponseMessage _httpResponse = await this.Client.HttpClient.SendAsync(_httpRequest, cancellationToken).ConfigureAwait(false);
            if (_shouldTrace)
            {
                Microsoft.Rest.ServiceClientTracing.ReceiveResponse(_invocationId, _httpResponse);
            }
            HttpStatusCode _statusCode = _httpResponse.StatusCode;
            cancellationToken.ThrowIfCancellationRequested();
            string _responseContent = await _httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
            if ((int)_statusCode != 200)
            {
                var ex = new Microsoft.Rest.HttpOperationException();
                ex.Request = new HttpRequestMessageWrapper(_httpRequest, _requestContent);
                ex.Response = new HttpResponseMessageWrapper(_httpResponse, _responseContent);
                ex.Body = null;
                if (_shouldTrace)
                {
                    Microsoft.Rest.ServiceClientTracing.Error(_invocationId, ex);
                }
                throw ex;
            }
            // Create Result
            var _result = new Microsoft.Rest.HttpOperationResponse<string>();
            _result.Request = _httpRequest;
            _result.Response = _httpResponse;
            // Deserialize Response
            if ((int)_statusCode == 200)
            {
                // Stays null when the response body is empty, so callers must allow a null link.
                string _resultBody = null;
                JToken _responseDoc = null;
                if (string.IsNullOrEmpty(_responseContent) == false)
                {
                    _responseDoc = JToken.Parse(_responseContent);
                }
                if (_responseDoc != null)
                {
                    // The explicit string cast works for a JSON string literal; an object or array
                    // body makes it throw an ArgumentException.
                    _resultBody = ((string)_responseDoc);
                }
                _result.Body = _resultBody;
            }
            if (_shouldTrace)
            {
                Microsoft.Rest.ServiceClientTracing.Exit(_invocationId, _result);
            }
            return _result;
        }
    }
}
