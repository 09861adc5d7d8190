/*
 * Wraps an ExerciseLoader. The constructor reads the saved exercise list synchronously and then
 * starts a server refresh, whose result comes back through Callback and is raised as Loaded. Every
 * exercise passed to DownloadExcercise is queued in downloadedExerciseList. When a download
 * finishes, finished entries are removed from the front of the queue, and once none remain
 * unfinished the menu's downloading flags are reset and a "SleepStoryDownloaded" message is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiveLio.ViewModel;
using Xamarin.Forms;

namespace MiveLio.UiLogic
{
    public class ExerciseHandler
    {
        MainPage mainPage;
        public ExerciseLoader exerciseListLoader;
        private List<Exercise> exerciseList;
        private readonly ObjectSerializer serializer;
        public event ExerciseEvent Loaded;
        const string serializedFileName = "Payload/ExerciseList.json";
        MenuData _menuData;
        List<Exercise> downloadedExerciseList;

        public ExerciseHandler(MenuData menuData)
        {
            _menuData = menuData;
            downloadedExerciseList = new List<Exercise>();

            serializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);

            exerciseListLoader = new ExerciseLoader(Callback);

            // Must run before Update, so that the refresh merges into the loaded list.
            exerciseList = exerciseListLoader.Initialize();

            exerciseListLoader.Update();
        }

        public List<Exercise> ExerciseList
        {
            get
            {
                return exerciseList;
            }
        }

        /// <summary>
        /// The new list is stored only when Loaded has a subscriber; if the refresh finishes before
        /// anyone subscribes, ExerciseList keeps the initial list.
        /// </summary>
        private void Callback(List<Exercise> list)
        {
            if (Loaded != null)
            {
                exerciseList = list;
                Loaded(list);
            }


        }

        /// <summary>
        /// A title match wins over an id match; a found exercise also has its SelectedIndex reset
        /// to 0.
        /// </summary>
        public Exercise GetExercise(string nameOrId)
        {
            var exercise = exerciseListLoader.GetCurrentList().FirstOrDefault(e => e.Title == nameOrId);

            if (exercise == null)
                exercise = exerciseListLoader.GetCurrentList().FirstOrDefault(e => e.Id == nameOrId);

            if (exercise != null)
                exercise.SelectedIndex = 0;

            return exercise;
        }

        internal async Task DownloadExcercise(Exercise exercise, MainPage mainPage)
        {
            // Kept as the sender for the message in save, so the page from the latest call is
            // used.
            this.mainPage = mainPage;
            downloadedExerciseList.Add(exercise);
            var url = await exerciseListLoader.GetDownloadURLForExercise(exercise);

            exerciseListLoader.DownloadAndUnzipExercise(exercise, url, downloadCompleteCallBack);
        }

        /// <summary>
        /// Iterates over a copy so entries can be removed mid-loop. For example, with [A done, B
        /// pending, C done], A is removed, the loop stops at B and nothing is saved.
        /// </summary>
        void downloadCompleteCallBack()
        {
            var anyExerciseIsNotFinished = false;
            var tmpDownloadedExerciseList = downloadedExerciseList.ToList();
            foreach (Exercise exc in tmpDownloadedExerciseList)
            {
                if (!exc.IsDownloaded)
                {
                    anyExerciseIsNotFinished = true;
                    break;
                }

                downloadedExerciseList.Remove(exc);
            }

            if (!anyExerciseIsNotFinished)
            {
                save();
            }
        }

        void save()
        {
            _menuData.resetLinkListIsDownloadingFlags();
            MessagingCenter.Send(mainPage, "SleepStoryDownloaded", NavigationService.PaSleepStories);
        }
    }
}
