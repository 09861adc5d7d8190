namespace MiveLio.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// A live-coaching date with its ten slots; a free slot holds "" in its UserSlot.
    /// </summary>
    public class Consulting
    {
        /// <summary>Id of the record.</summary>
        public string Id { get; set; }
        /// <summary>Slot number the request is about.</summary>
        public string Text { get; set; }
        /// <summary>"Storno" cancels the slot that Text names.</summary>
        public string Infotrans { get; set; }
        /// <summary>Date of the coaching.</summary>
        public DateTimeOffset? DateWhen { get; set; }
        /// <summary>Start time of slot 1.</summary>
        public DateTimeOffset? TimeStart { get; set; }
        /// <summary>Link of slot 1..10.</summary>
        public string LinkSlot1 { get; set; }
        public string LinkSlot2 { get; set; }
        public string LinkSlot3 { get; set; }
        public string LinkSlot4 { get; set; }
        public string LinkSlot5 { get; set; }
        public string LinkSlot6 { get; set; }
        public string LinkSlot7 { get; set; }
        public string LinkSlot8 { get; set; }
        public string LinkSlot9 { get; set; }
        public string LinkSlot10 { get; set; }
        /// <summary>User booked in slot 1..10.</summary>
        public string UserSlot1 { get; set; }
        public string UserSlot2 { get; set; }
        public string UserSlot3 { get; set; }
        public string UserSlot4 { get; set; }
        public string UserSlot5 { get; set; }
        public string UserSlot6 { get; set; }
        public string UserSlot7 { get; set; }
        public string UserSlot8 { get; set; }
        public string UserSlot9 { get; set; }
        public string UserSlot10 { get; set; }
        /// <summary>Room of slot 1..10.</summary>
        public string Raum1 { get; set; }
        public string Raum2 { get; set; }
        public string Raum3 { get; set; }
        public string Raum4 { get; set; }
        public string Raum5 { get; set; }
        public string Raum6 { get; set; }
        public string Raum7 { get; set; }
        public string Raum8 { get; set; }
        public string Raum9 { get; set; }
        public string Raum10 { get; set; }

        /// <summary>
        /// Fills this instance with the current record (GET api/Consulting/Recent); when that fails, Id stays null.
        /// </summary>
        public async Task LoadReceintConsultingDataAsync()
        {
            try
            {
                var client = new ApiClient();
                var response = await client.HttpClient.GetAsync(Url(client, "api/Consulting/Recent")).ConfigureAwait(false);
                if ((int)response.StatusCode == 200)
                {
                    JsonConvert.PopulateObject(await response.Content.ReadAsStringAsync().ConfigureAwait(false), this);
                }
            }
            catch (Exception)
            {
                Id = null;
            }
        }

        /// <summary>
        /// Sends the record (PUT api/Consulting) and returns the response whatever its status.
        /// </summary>
        public async Task<HttpOperationResponse> UpdateConsultingWithOperationResponseAsync(Consulting consulting)
        {
            var client = new ApiClient();
            var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Put, Url(client, "api/Consulting"));
            request.Content = new System.Net.Http.StringContent(JsonConvert.SerializeObject(consulting), System.Text.Encoding.UTF8, "application/json");
            var result = new HttpOperationResponse();
            result.Request = request;
            result.Response = await client.HttpClient.SendAsync(request).ConfigureAwait(false);
            return result;
        }

        private static Uri Url(ApiClient client, string path)
        {
            return new Uri(client.BaseUri.AbsoluteUri.TrimEnd('/') + "/" + path);
        }
    }
}
