/*
 * Holds one exercise's id, title, publish time and ordered steps, together with the step that is
 * currently selected, and raises property change notifications for the UI. The selection is kept
 * twice, as a step and as an index, and the two setters update each other, with guards that stop
 * the recursion. IsDownloaded and CheckAudioFile check the platform file system for each step's
 * audio file: the first reports whether all of them exist, the second deletes files the audio
 * player rejects. The API constructor copies the fields and builds the steps, selecting the first
 * one.
 */
using MiveLio.Api.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiveLio.ViewModel
{
    /// <summary>
    /// Data container for an exercise (imported from API exercise)
    /// </summary>
    public class Exercise : BaseViewModel, ISortable
    {
        public bool UpdateAvailable;

        private Step _selectedItem;

        private int _selectedIndex = 0;

        private bool _loading;

        private string _id;

        private List<Step> _steps;

        private string _title;

        public Step SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Only steps in the list are accepted; any other value is ignored. Setting a
                // different step also moves SelectedIndex, whose setter calls back here but stops
                // because _selectedItem already equals the value.
                if (_steps.Contains(value))
                    if (_selectedItem != value)
                    {
                        _selectedItem = value;
                        SelectedIndex = _steps.IndexOf(value);
                        OnPropertyChanged("SelectedItem");
                    }
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // The index is clamped to the range 0 to Count-1; for example, with three steps,
                // setting 5 selects index 2 and setting -1 selects index 0. Steps must be
                // non-empty here, because an empty list clamps to -1.
                int index = Math.Min(Math.Max(0, value), _steps.Count - 1);
                if (index != _selectedIndex)
                {
                    // _selectedIndex is stored before SelectedItem is set, so when the
                    // SelectedItem setter calls back into SelectedIndex it sees no change and
                    // returns.
                    _selectedIndex = index;
                    SelectedItem = _steps[index];
                    OnPropertyChanged("SelectedIndex");
                }
            }
        }

        public bool Loading
        {
            get { return _loading; }
            set
            {
                _loading = value;
                OnPropertyChanged("Loading");
            }
        }

        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public List<Step> Steps
        {
            get { return _steps; }
            set
            {
                _steps = value;
                OnPropertyChanged("Steps");
            }
        }

        public bool IsDownloaded
        {
            get
            {
                bool result;
                IFileAccess fa = App.Instance.Plattform.FileAccess;
                // The directory named after the Id must exist first. The loop then stops at the
                // first missing audio file, so the result is true only when every step's file is
                // present; an exercise with no steps but an existing directory counts as
                // downloaded.
                result = fa.DirectoryExists(this.Id);
                string pathPrefix = fa.GetFileName("Test");
                // Dropping the last four characters, the length of "Test", leaves a prefix that is
                // cut off each step's AudioFile to get the relative name checked with FileExists.
                pathPrefix = pathPrefix.Substring(0, pathPrefix.Length - 4);
                if (result)
                {
                    foreach (var s in Steps)
                    {
                        string fileName = s.AudioFile.Substring(pathPrefix.Length);
                        result = result && fa.FileExists(fileName);
                        if (!result)
                            break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Uses the same prefix logic as IsDownloaded, but turns each relative name into a document
        /// path and deletes the file when the platform audio player's Check fails. Nothing is done
        /// when the Id directory is missing.
        /// </summary>
        public void CheckAudioFile()
        {
            bool result;
            IFileAccess fa = App.Instance.Plattform.FileAccess;
            result = fa.DirectoryExists(Id);
            string pathPrefix = fa.GetFileName("Test");
            pathPrefix = pathPrefix.Substring(0, pathPrefix.Length - 4);
            if (result)
            {
                foreach (var s in Steps)
                {
                    string path = fa.CreateDocumentPath(s.AudioFile.Substring(pathPrefix.Length));
                    if (!App.Instance.Plattform.AudioPlayer.Check(path))
                    {
                        fa.Delete(path, false);
                    }
                }
            }
        }

        public DateTimeOffset? Published { get; set; }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// A new, empty exercise, without id and title
        /// </summary>
        public Exercise() { }

        /// <summary>
        /// A new exercise and initializes its steps from the API coded steps
        /// </summary>
        /// <param name="apiObj"></param>
        public Exercise(MiveLio.Api.Models.Exercise apiObj)
        {
            // The fields are assigned directly, so no change notifications fire. _id is set before
            // InitStepList runs because each Step is built with the Id.
            _id = apiObj.Id;
            _title = apiObj.Title;
            Published = apiObj.Published;
            InitStepList(apiObj.Steps);
        }

        /// <summary>
        /// Returns true when the given time is later than Published or when this exercise has no
        /// publish time, and false when the given time is null. For example, a given time one hour
        /// after Published gives true, and one hour before gives false.
        /// </summary>
        public bool IsPublishedOlderThen(DateTimeOffset? otheroffset)
        {
            if (!otheroffset.HasValue)
                return false;

            if (otheroffset.HasValue && !Published.HasValue)
                return true;

            if (otheroffset.HasValue && Published.HasValue && otheroffset > Published)
                return true;

            return false;
        }

        /// <summary>
        /// Iterates through given steps and adds them to the steps list
        /// </summary>
        /// <param name="steps"></param>
        private void InitStepList(IList<MiveLio.Api.Models.ExerciseStep> steps)
        {
            // The API step list must hold at least one step, because the first step is selected
            // right away.
            _steps = new List<Step>();
            foreach (var s in steps)
            {
                _steps.Add(new Step(Id, s));
            }
            _selectedItem = _steps[0];
            _selectedIndex = 0;
        }
    }
}
