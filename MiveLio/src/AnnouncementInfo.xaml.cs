/*
 * Shows the most recent announcement from the server. The constructor puts a loading message in
 * place, and each time the page appears UpdateUI runs. UpdateUI waits for LoadDataAsync to fill
 * _ann, then tries to fetch the announcement image and fills the three labels. If _ann stays null,
 * an error message is shown instead.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using MiveLio.Api;
using AppModel = MiveLio.Api.Models;

namespace MiveLio
{
	public partial class AnnouncementInfo : ContentPage
	{
		/// <summary>
		/// Written only by LoadDataAsync and read by UpdateUI after that call finishes; null means
		/// the last load failed.
		/// </summary>
		AppModel.Announcement _ann = null;

		public AnnouncementInfo()
		{
			InitializeComponent();

			lblText1.Text = "Lade Ankündigung vom Server...";
			lblText2.Text = "";
			lblText3.Text = "";
			imgVorschau.Source = null;
		}

		protected override void OnAppearing()
		{
			UpdateUI();
		}

		/// <summary>
		/// Not awaited by OnAppearing. A failed image download is handled here, and the texts are
		/// shown without the image.
		/// </summary>
		protected async Task UpdateUI()
		{
			await LoadDataAsync();

			if (_ann != null)
			{
				byte[] imageBytes;
				try
				{
					using (var httpClient = new System.Net.Http.HttpClient())
					{
						// ImageFileName is used as the image's address as it stands.
						var httpResponse = await httpClient.GetAsync(_ann.ImageFileName);
						httpResponse.EnsureSuccessStatusCode();

						imageBytes = await httpResponse.Content.ReadAsByteArrayAsync();

						// The factory builds a fresh MemoryStream over the same bytes on each
						// call, so the image source can read the data more than once.
						imgVorschau.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Handle(ex);
				}

				lblText1.Text = "Neu ab " + _ann.ReleaseDatum;
				lblText2.Text = _ann.Title;
				lblText3.Text = _ann.Text;
			}
			else
			{
				lblText1.Text = "Die aktuelle Ankündigung konnte nicht geladen werden. Bitte prüfe deine Internetverbindung und versuche es dann noch mal...";
				lblText2.Text = "";
				lblText3.Text = "";
			}
		}

		/// <summary>
		/// Builds the address from the ApiClient base URI and sends a POST with a 10-second limit.
		/// It parses the JSON body into an Announcement. A timeout, an error status or a parse
		/// failure all end in a plain return with _ann left null.
		/// </summary>
		private async Task LoadDataAsync()
		{
			var _result = new Microsoft.Rest.HttpOperationResponse<AppModel.Announcement>();

			// Construct URL
			var _apiClient = new ApiClient();
			var _baseUrl = _apiClient.BaseUri.AbsoluteUri;
			var _url = new System.Text.StringBuilder();
			_url.Append("/api/Announcements/Recent");
			// Trimming one slash from the base and one from the path, then joining with a single
			// slash, gives "base/" plus "/api/..." as "base/api/Announcements/Recent".
			if (_baseUrl.EndsWith("/"))
			{
				_baseUrl = _baseUrl.Substring(0, _baseUrl.Length - 1);
			}
			if (_url[0] == '/')
			{
				_url.Remove(0, 1);
			}
			_url.Insert(0, _baseUrl + "/");
			_url.Replace(" ", "%20");

			// Create HTTP transport objects
			var _httpRequest = new System.Net.Http.HttpRequestMessage();
			_httpRequest.Method = new System.Net.Http.HttpMethod("POST");
			_httpRequest.RequestUri = new Uri(_url.ToString());

			// Send Request
			var _cancellationToken = System.Threading.CancellationToken.None;
			_cancellationToken.ThrowIfCancellationRequested();

			var _httpClient = _apiClient.HttpClient;

			System.Net.HttpStatusCode _statusCode = System.Net.HttpStatusCode.BadRequest;
			System.Net.Http.HttpResponseMessage httpResponse;

			AppModel.Announcement _value = null;

			// Cleared before sending, so a failed reload does not leave the previous announcement
			// on screen.
			_ann = null;

			using (var _cts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(_cancellationToken))
			{
				_cts.CancelAfter(TimeSpan.FromSeconds(10));

				try
				{
					httpResponse = await _httpClient.SendAsync(_httpRequest, _cts.Token);

					if (httpResponse == null)
					{
						return;
					}

					// A non-success status throws here and is caught below, so _ann remains null.
					httpResponse.EnsureSuccessStatusCode();

					_statusCode = httpResponse.StatusCode;

					// Other success codes such as 204 pass the check above but leave _ann null.
					if (_statusCode == System.Net.HttpStatusCode.OK)
					{
						string _responseContent = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);

						_result.Request = _httpRequest;
						_result.Response = httpResponse;

						// Deserialize Response
						_value = new AppModel.Announcement();
						if (_statusCode == System.Net.HttpStatusCode.OK)
						{
							Newtonsoft.Json.Linq.JToken _json = null;
							// An empty body still yields a non-null Announcement with unset
							// fields.
							if (_responseContent != null && _responseContent.Length > 0)
							{
								_json = Newtonsoft.Json.Linq.JToken.Parse(_responseContent);
							}
							if (_json != null)
							{
								_value.DeserializeJson(_json);
							}
						}
						_ann = _value;
					}
				}
				catch (OperationCanceledException)
				{
					return;
				}
				catch (Exception)
				{
					return;
				}
			}

		}
	}
}
