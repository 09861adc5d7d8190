/*
 * Keeps the exercise video list in three dictionaries keyed by video id: server models, which are
 * what gets saved, view-model Video objects, which are what callers receive, and pending updates.
 * Initialize copies a bundled list into place when none is saved yet, then loads it. Update
 * fetches the server list in the background, merges it and reports the result through the
 * constructor's callback. DownloadAndUnzipVideo fetches a video's data on a worker task and, once
 * that succeeds, swaps in a pending update from _availableUpdates and saves the list.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using MiveLio.Api;
using Microsoft.Rest;
using MiveLio.VideoPlayer;
using MiveLio.ViewModel;
using Plugin.StoreReview;
using System.Net.Http;
using MiveLio.Controls;
using MiveLio;
using MiveLio.UiLogic;
using AppModel = MiveLio.Api.Models;
using System.IO;

namespace MiveLio
{
	public class VideoLoader
	{
		/// <summary>
		/// Receives the merged list after every Update, also after a failed fetch.
		/// </summary>
		private Action<List<Video>> _callback;

		/// <summary>
		/// Kept in step with _currentVMVideos by id; only these models are written to the saved
		/// list.
		/// </summary>
		private Dictionary<string, AppModel.Video> _currentServerVideos;

		private Dictionary<string, Video> _currentVMVideos;

		private Dictionary<string, AppModel.Video> _availableUpdates;
		public VideoLoader(Action<List<Video>> callback)
		{
			_callback = callback;

			_currentServerVideos = new Dictionary<string, AppModel.Video>();
			_currentVMVideos = new Dictionary<string, Video>();
			_availableUpdates = new Dictionary<string, AppModel.Video>();
		}

		/// <summary>
		/// Call once: ReadList uses Add, so loading ids that are already present throws, and the
		/// caller gets an empty list.
		/// </summary>
		public List<Video> Initialize()
		{
			Setup();

			return ReadList();
		}

		/// <summary>
		/// Returns at once, because DownloadList is async void and its result arrives only through
		/// the callback.
		/// </summary>
		public void Update()
		{
			DownloadList();
		}

		public List<Video> GetCurrentList()
		{
			return _currentVMVideos.Values.ToList();
		}

		/// <summary>
		/// Asks the server for a download address using a receipt from ReceiptFactory. On failure
		/// it reports Errors.ExerciseURLGenerationFailed and returns null.
		/// </summary>
		public async Task<string> GetDownloadURLForVideo(Video video)
		{
			try
			{
				var r = ReceiptFactory.Create();
				var url = await new ApiClient().Exercises.RequestExerciseDataAsync(video.Id, r);
				return url;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex, Errors.ExerciseURLGenerationFailed);
				return null;
			}
		}

		/// <summary>
		/// The data is saved as "&lt;id&gt;.tmp" and unzipped under the id. The work and the
		/// callback run on a thread-pool task, not the UI thread.
		/// </summary>
		public void DownloadAndUnzipVideo(Video video, string url, Action callback)
		{
			Task.Run(() =>
			 {
				 var downloaded = false;
				 try
				 {
					 var fa = App.Instance.Plattform.FileAccess;

					 video.Loading = true;

					 var tempName = video.Id + ".tmp";

					 fa.SaveFileFromUrl(tempName, url);

					 var comp = new Compressor();
					 comp.Unzip(tempName, video.Id);
					 downloaded = true;
				 }
				 catch (Exception ex)
				 {
					 ExceptionHandler.Handle(ex, Errors.ExerciseDataDownloadFailed);
				 }
				 finally
				 {
					 // Done in finally, so Loading is cleared and the callback fires whether or
					 // not the download worked.
					 video.Loading = false;

					 // The pending update is applied only once its data has been downloaded.
					 if (video.UpdateAvailable && downloaded)
					 {
						 _currentVMVideos.Remove(video.Id);
						 _currentVMVideos.Add(video.Id, new Video(_availableUpdates[video.Id]));
						 _currentServerVideos.Remove(video.Id);
						 _currentServerVideos.Add(video.Id, _availableUpdates[video.Id]);

						 _availableUpdates.Remove(video.Id);

						 WriteList();
					 }

					 callback?.Invoke();
				 }
			 });
		}



		private void Setup()
		{
			try
			{
				string fn = Files.VideoList;

				var fa = App.Instance.Plattform.FileAccess;

				// Copying only when no saved list exists keeps a saved list from being overwritten
				// by the bundled one.
				if (!fa.FileExists(fn))
				{
					var path = Path.Combine(Files.PayloadFolder, fn);

					fa.CopyContent(path, fn);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		private async void DownloadList()
		{
			try
			{
				var serverVideos = await new ApiClient().Videos.GetVideosAsync();
				var availableIds = new List<String>();

				foreach (var video in serverVideos)
				{
					availableIds.Add(video.Id);

					Video localVideo = null;
					if (_currentVMVideos.TryGetValue(video.Id, out localVideo))
					{
						// A known id gets a fresh view model and its stored server model is replaced,
						// so the saved list holds what the menu shows.
						_currentVMVideos[video.Id] = new Video(video);
						_currentServerVideos[video.Id] = video;
					}
					else
					{
						_currentServerVideos.Add(video.Id, video);
						_currentVMVideos.Add(video.Id, new Video(video));
					}
				}

				// The keys are copied to an array, since removing entries while enumerating Keys
				// would throw.
				var keys = _currentServerVideos.Keys.ToArray();

				foreach (var key in keys)
				{
					// Ids the server no longer lists are dropped from both dictionaries: local
					// {a,b} merged with server {b,c} ends as {b,c}.
					if (!availableIds.Contains(key))
					{
						_currentServerVideos.Remove(key);
						_currentVMVideos.Remove(key);
					}
				}

				WriteList();
				_callback?.Invoke(_currentVMVideos.Values.ToList());
			}
			catch (Exception)
			{
				// On any failure, such as a network error or a duplicate id making Add throw, the
				// list is saved and reported as it stands, possibly only partly merged.
				WriteList();
				_callback?.Invoke(_currentVMVideos.Values.ToList());
			}
		}

		private void WriteList()
		{
			var s = new ObjectSerializer(App.Instance.Plattform.FileAccess);
			s.Serialize(_currentServerVideos.Values.ToList(), Files.VideoList);
		}

		private List<Video> ReadList()
		{
			try
			{
				var s = new ObjectSerializer(App.Instance.Plattform.FileAccess);
				var l = s.Deserialize<List<AppModel.Video>>(Files.VideoList);

				foreach (var item in l)
				{
					_currentVMVideos.Add(item.Id, new Video(item));
					_currentServerVideos.Add(item.Id, item);
				}

				return _currentVMVideos.Values.ToList();
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);

				return new List<Video>();
			}

		}

	}
}
