using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.Rest;
using Newtonsoft.Json.Linq;
using MiveLio.Api.Models;

namespace MiveLio.Api
{
    /// <summary>
    /// Entry point of the service; each area is exposed as its own interface property and the
    /// client is disposable.
    /// </summary>
    public interface IApiClient : IDisposable
    {
        /// <summary>
        /// Base URI of the service.
        /// </summary>
        Uri BaseUri { get; set; }

        /// <summary>
        /// The credentials for communicating with the endpoint
        /// </summary>
        ServiceClientCredentials Credentials { get; set; }

        /// <summary>
        /// Gets the IContent.
        /// </summary>
        IContent Content { get; }
        
        /// <summary>
        /// Gets the IExercises.
        /// </summary>
        IExercises Exercises { get; }
        
        /// <summary>
        /// Gets the IQuotes.
        /// </summary>
        IQuotes Quotes { get; }

        /// <summary>
        /// Gets the ITracking.
        /// </summary>
        ITracking Tracking { get; }                
        
        /// <summary>
        /// Gets the IUsers.
        /// </summary>
        IUsers Users { get; }

    }
}
