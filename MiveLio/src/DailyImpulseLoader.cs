/*
 * Keeps a local list of daily impulses in step with the server. Initialize first copies a bundled
 * list file into place if none is saved, then reads it into two dictionaries keyed by Id: one of
 * server models and one of view models built from them. Update starts a background refresh that
 * merges the server list into both dictionaries, drops ids the server no longer returns, saves the
 * server models and hands the view models to the constructor's callback. Initialize is expected to
 * run before Update, because ReadList adds entries with Add and throws on ids that are already
 * present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiveLio.Api;
using MiveLio.Api.Models;

namespace MiveLio
{
    public class DailyImpulseLoader
    {
        /// <summary>
        /// Receives the merged view-model list after each refresh, whether or not the server
        /// request succeeded.
        /// </summary>
        Action<List<ViewModel.DailyImpulse>> _callback;
        /// <summary>
        /// These two dictionaries are kept with the same keys; only the server models are saved to
        /// disk, and the view models are rebuilt from them.
        /// </summary>
        private readonly Dictionary<string, Api.Models.DailyImpulse> _currentServerDailyImpulses;
        private readonly Dictionary<string, ViewModel.DailyImpulse> _currentVMDailyImpulses;
        /// <summary>
        /// Read when a downloaded impulse reports UpdateAvailable; the entry for that id then
        /// replaces both current entries and is removed.
        /// </summary>
        private readonly Dictionary<string, Api.Models.DailyImpulse> _availableUpdates;

        public DailyImpulseLoader(Action<List<ViewModel.DailyImpulse>> callback)
        {
            _callback = callback;
            _currentServerDailyImpulses = new Dictionary<string, Api.Models.DailyImpulse>();
            _currentVMDailyImpulses = new Dictionary<string, ViewModel.DailyImpulse>();
            _availableUpdates = new Dictionary<string, Api.Models.DailyImpulse>();
        }

        /// <summary>
        /// Returns the list saved by the last run, or the bundled one on first launch; on a read
        /// error it returns an empty list.
        /// </summary>
        public List<ViewModel.DailyImpulse> Initialize()
        {
            Setup();
            return ReadList();
        }

        /// <summary>
        /// Returns at once, because DownloadList is async void; the result arrives later through
        /// the callback.
        /// </summary>
        public void Update()
        {
            DownloadList();
        }

        public List<ViewModel.DailyImpulse> GetCurrentList()
        {
            return _currentVMDailyImpulses.Values.ToList();
        }

        /// <summary>
        /// Returns null if the request fails, after the error has been passed to ExceptionHandler.
        /// </summary>
        public async Task<string> GetDownloadURLForDailyImpulse(ViewModel.DailyImpulse dailyImpulse)
        {
            try
            {
                var receipt = ReceiptFactory.Create();
                var result = await new ApiClient().Exercises.RequestExerciseDataAsync(dailyImpulse.Id, receipt);
                return result;
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e, Errors.ExerciseURLGenerationFailed);
            }

            return null;
        }

        /// <summary>
        /// Runs on a thread-pool task, so the callback is invoked off the calling thread.
        /// </summary>
        public void DownloadAndUnzipDailyImpulse(ViewModel.DailyImpulse dailyImpulse, string url, Action callback)
        {
            Task.Run(() =>
            {
                try
                {
                    var fileAccess = App.Instance.Plattform.FileAccess;
                    dailyImpulse.Loading = true;
                    // The archive is saved as "<Id>.tmp" and then unpacked under the impulse's Id.
                    var fileName = dailyImpulse.Id + ".tmp";
                    fileAccess.SaveFileFromUrl(fileName, url);

                    var compressor = new Compressor();
                    compressor.Unzip(fileName, dailyImpulse.Id);
                }
                catch (Exception e)
                {
                    ExceptionHandler.Handle(e, Errors.ExerciseDataDownloadFailed);
                }
                finally
                {
                    dailyImpulse.Loading = false;
                    // Runs in finally, so a pending update is applied and saved even when the
                    // download or unzip failed.
                    if (dailyImpulse.UpdateAvailable)
                    {
                        _currentVMDailyImpulses.Remove(dailyImpulse.Id);
                        _currentVMDailyImpulses.Add(dailyImpulse.Id,
                            new ViewModel.DailyImpulse(_availableUpdates[dailyImpulse.Id]));

                        _currentServerDailyImpulses.Remove(dailyImpulse.Id);
                        _currentServerDailyImpulses.Add(dailyImpulse.Id,_availableUpdates[dailyImpulse.Id]);

                        _availableUpdates.Remove(dailyImpulse.Id);
                        WriteList();
                    }

                    // Invoked after both success and failure, so callers cannot tell from it which
                    // one happened.
                    callback?.Invoke();
                }
            });
        }


        /// <summary>
        /// Errors are only handled here; if no file exists afterwards, ReadList fails and returns
        /// an empty list.
        /// </summary>
        private void Setup()
        {
            try
            {
                var fileName = Files.DailyImpulseList;
                var fileAccess = App.Instance.Plattform.FileAccess;
                if (!fileAccess.FileExists(fileName))
                {
                    var resourcePath = System.IO.Path.Combine(Files.PayloadFolder, fileName);
                    fileAccess.CopyContent(resourcePath, fileName);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// async void: callers cannot await it, and exceptions are caught below rather than
        /// propagated.
        /// </summary>
        private async void DownloadList()
        {
            try
            {
                var apiClient = new ApiClient();
                var list = await apiClient.DailyImpulses.GetDailyImpulsesAsync();
                var idList = new List<string>();

                foreach (var dailyImpulse in list)
                {
                    idList.Add(dailyImpulse.Id);

                    // For a known id, only the view model is rebuilt; the stored server model is
                    // left as it was.
                    if (_currentVMDailyImpulses.TryGetValue(dailyImpulse.Id, out var di))
                    {
                        _currentVMDailyImpulses[dailyImpulse.Id] = new ViewModel.DailyImpulse(dailyImpulse);
                    }
                    else
                    {
                        _currentServerDailyImpulses.Add(dailyImpulse.Id, dailyImpulse);
                        _currentVMDailyImpulses.Add(dailyImpulse.Id, new ViewModel.DailyImpulse(dailyImpulse));
                    }
                }

                // Keys are copied to an array first, because removing from the dictionary while
                // enumerating it directly would throw.
                foreach (var dailyImpulseId in _currentServerDailyImpulses.Keys.ToArray())
                {
                    if (!idList.Contains(dailyImpulseId))
                    {
                        _currentServerDailyImpulses.Remove(dailyImpulseId);
                        _currentVMDailyImpulses.Remove(dailyImpulseId);
                    }
                }

                WriteList();
                
                _callback?.Invoke(_currentVMDailyImpulses.Values.ToList());
            }
            catch (Exception exception)
            {
                // If the request fails, the lists already held are still saved and sent, so the
                // callback always fires.
                WriteList();
                _callback?.Invoke(_currentVMDailyImpulses.Values.ToList());
            }
        }

        private void WriteList()
        {
            var serializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);
            serializer.Serialize(_currentServerDailyImpulses.Values.ToList(), name: Files.DailyImpulseList);
        }

        private List<ViewModel.DailyImpulse> ReadList()
        {
            try
            {
                var serializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);
                var dailyImpulseList = serializer.Deserialize<List<Api.Models.DailyImpulse>>(Files.DailyImpulseList);
                foreach (var dailyImpulse in dailyImpulseList)
                {
                    // A duplicate id in the file throws here; the catch then returns an empty
                    // list, while the dictionaries keep the entries added before the duplicate.
                    _currentVMDailyImpulses.Add(dailyImpulse.Id, new ViewModel.DailyImpulse(dailyImpulse));
                    _currentServerDailyImpulses.Add(dailyImpulse.Id, dailyImpulse);
                }

                return _currentVMDailyImpulses.Values.ToList();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
                return new List<ViewModel.DailyImpulse>();
            }
        }
    }
}
