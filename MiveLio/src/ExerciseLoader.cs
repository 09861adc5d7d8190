/*
 * Keeps the exercise catalogue in three dictionaries keyed by exercise id: the server models saved
 * to the exercise list file, their view models, and newer server versions waiting to be
 * downloaded. Initialize seeds the saved list from the bundled payload on a first start and reads
 * it. Update merges the server's list in the background and hands the result to the constructor's
 * callback. DownloadAndUnzipExercise fetches an exercise's zip into a folder named by its id and,
 * once that succeeds, swaps any pending update into both current dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MiveLio.Api;
using MiveLio.Api.Models;

namespace MiveLio
{
    public class ExerciseLoader
    {
        /// <summary>
        /// DownloadList calls this with the merged list, whether or not the server request
        /// succeeded.
        /// </summary>
        private Action<List<ViewModel.Exercise>> _callback;
        private Dictionary<String, MiveLio.Api.Models.Exercise> _currentServerExercises = new Dictionary<string, Api.Models.Exercise>();
        private Dictionary<String, ViewModel.Exercise> _currentVMExercises = new Dictionary<string, ViewModel.Exercise>();
        /// <summary>
        /// Filled when the server reports a newer version of a known id. Entries stay out of the
        /// saved list until that version's data is downloaded.
        /// </summary>
        private Dictionary<String, MiveLio.Api.Models.Exercise> _availableUpdates = new Dictionary<string, Api.Models.Exercise>();

        public ExerciseLoader(Action<List<ViewModel.Exercise>> callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// Setup must run before ReadList so that a first start has a file to read.
        /// </summary>
        public List<ViewModel.Exercise> Initialize()
        {
            Setup();
            return ReadList();
        }

        /// <summary>
        /// Returns at once; results arrive only through the callback.
        /// </summary>
        public void Update()
        {
            DownloadList();
        }

        public List<ViewModel.Exercise> GetCurrentList()
        {
            return _currentVMExercises.Values.ToList();
        }

        /// <summary>
        /// Returns null after showing ExerciseURLGenerationFailed when the API call fails, so
        /// callers must check before downloading.
        /// </summary>
        public async Task<string> GetDownloadURLForExercise(ViewModel.Exercise exercise)
        {
            string downloadUrl;
            try
            {
                var receipt = ReceiptFactory.Create();
                var api = new ApiClient();
                downloadUrl = await api.Exercises.RequestExerciseDataAsync(exercise.Id, receipt);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, Errors.ExerciseURLGenerationFailed);
                return null;
            }
            return downloadUrl;
        }

        public void DownloadAndUnzipExercise(ViewModel.Exercise exercise, string url, Action callback)
        {
            // The whole download runs on a worker thread, and callback is invoked on that thread
            // as well.
            Task.Run(() =>
            {
                var downloaded = false;
                try
                {
                    // These ids replace the passed url with a fixed address; every other id uses
                    // the url as given.
                    if (exercise.Id.Equals(Constants.ExIdFFlash))
                        url = "https://content-storage.example/unencrypted/flash_zip";
                    else if (exercise.Id.Equals("a75d624a-ba5f-443d-8e40-b63f5e5611f3"))
                        url = "https://content-storage.example/unencrypted/ki-atmung_zip";
                    else if (exercise.Id.Equals("adee62c7-6e70-430a-8ca9-8ed8ee7e1887"))
                        url = "https://content-storage.example/unencrypted/temple_garden_zip";
                    else if (exercise.Id.Equals("e0a23e38-084f-4319-9f66-0d0ccf1ee0fb"))
                        url = "https://content-storage.example/unencrypted/chakren_zip";
                    else if (exercise.Id.Equals("9813b61e-4cbd-49ea-902d-aa279d0c7224"))
                        url = "https://content-storage.example/unencrypted/friedensgruss_zip";
                    else if (exercise.Id.Equals("b43b53cb-ce0c-48b1-8b0d-98eca385fc2e"))
                        url = "https://content-storage.example/unencrypted/constellation_zip";
                    else if (exercise.Id.Equals("218dbd0f-fcc5-49a7-8fb3-d1252912979b"))
                        url = "https://content-storage.example/unencrypted/pure_white_zip";
                    else if (exercise.Id.Equals(Constants.ExId24Minutes))
                        url = "https://content-storage.example/unencrypted/24_zip";

                    IFileAccess fileAccess = App.Instance.Plattform.FileAccess;
                    exercise.Loading = true;
                    // The zip is saved as '<id>.tmp' and unpacked into a folder named by the id;
                    // Compressor deletes the temporary file afterwards.
                    var tempFilename = exercise.Id + ".tmp";
                    fileAccess.SaveFileFromUrl(tempFilename, url);
                    var compressor = new Compressor();
                    compressor.Unzip(tempFilename, exercise.Id);
                    downloaded = true;
                }
                catch (Exception ex)
                {
                    // Removes whatever was unpacked into the id folder before the failure.
                    App.Instance.Plattform.FileAccess.Delete(exercise.Id, true);
                    ExceptionHandler.Handle(ex, Errors.ExerciseDataDownloadFailed);
                }
                finally
                {
                    exercise.Loading = false;
                    // A pending update is swapped in only once its data has been downloaded.
                    if (exercise.UpdateAvailable && downloaded)
                    {
                        //Replace entrys.
                        _currentVMExercises.Remove(exercise.Id);
                        // The old view model is replaced by a new one built from the pending
                        // server model, and WriteList then saves that version.
                        _currentVMExercises.Add(exercise.Id, new ViewModel.Exercise(_availableUpdates[exercise.Id]));
                        _currentServerExercises.Remove(exercise.Id);
                        _currentServerExercises.Add(exercise.Id, _availableUpdates[exercise.Id]);
                        _availableUpdates.Remove(exercise.Id);
                        WriteList();
                    }
                    if (callback != null)
                        callback();
                }
            });
        }

        private void Setup()
        {
            try
            {
                var filename = Files.ExerciseList;
                IFileAccess fileAccess = App.Instance.Plattform.FileAccess;
                var source = System.IO.Path.Combine(Files.PayloadFolder, filename);
                // Only a first start copies the bundled list; later starts keep the saved one.
                if (!fileAccess.FileExists(filename))
                    fileAccess.CopyContent(source, filename);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Example merge: saved A and B, and the server returns a newer A plus a new C. A is
        /// flagged with its new version pending, C is added to both dictionaries and B is removed.
        /// The saved list becomes the old A plus C.
        /// </summary>
        private async void DownloadList()
        {
            try
            {
                var client = new ApiClient();
                var result = await client.Exercises.GetExercisesAsync();
                var serverIds = new List<string>();
                foreach (var item in result)
                {
                    serverIds.Add(item.Id);
                    ViewModel.Exercise local;
                    if (_currentVMExercises.TryGetValue(item.Id, out local))
                    {
                        if (local.IsPublishedOlderThen(item.Published))
                        {
                            local.UpdateAvailable = true;
                            // An id still pending from an earlier pass gets the newest version.
                            _availableUpdates[item.Id] = item;
                        }
                    }
                    else
                    {
                        _currentServerExercises.Add(item.Id, item);
                        _currentVMExercises.Add(item.Id, new ViewModel.Exercise(item));
                    }
                }
                //Clean up deleted files on the server.
                foreach (var key in _currentServerExercises.Keys.ToArray())
                {
                    // The keys were copied to an array because removing from a dictionary while
                    // enumerating its Keys throws InvalidOperationException.
                    if (!serverIds.Contains(key))
                    {
                        _currentServerExercises.Remove(key);
                        _currentVMExercises.Remove(key);
                    }
                }
                WriteList();
                if (_callback != null)
                    _callback(_currentVMExercises.Values.ToList());
            }
            catch (Exception exc)
            {
                // On failure the lists as they stand are still saved and passed on, so the caller
                // hears back either way.
                WriteList();
                if (_callback != null)
                    _callback(_currentVMExercises.Values.ToList());
            }
        }

        /// <summary>
        /// writes the current server response
        /// </summary>
        private void WriteList()
        {
            // Only server models are saved, so after a restart ReadList yields the older versions
            // and the next DownloadList flags them again.
            ObjectSerializer serializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);
            serializer.Serialize(_currentServerExercises.Values.ToList(), Files.ExerciseList);
        }

        private List<ViewModel.Exercise> ReadList()
        {
            try
            {
                ObjectSerializer serializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);
                var list = serializer.Deserialize<List<Api.Models.Exercise>>(Files.ExerciseList);
                // A duplicate id makes Add throw; like any read or parse error, it ends in the
                // empty list below.
                foreach (var item in list)
                {
                    _currentVMExercises.Add(item.Id, new ViewModel.Exercise(item));
                    _currentServerExercises.Add(item.Id, item);
                }
                return _currentVMExercises.Values.ToList();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
                return new List<ViewModel.Exercise> { };
            }
        }
    }
}
