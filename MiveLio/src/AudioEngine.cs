/*
 * Plays one exercise's steps on the single platform audio player that all engines share.
 * Constructing an engine detaches the previous engine's handlers, stops whatever the player still
 * has open and attaches its own, so only the newest engine receives player events. Play, Skip and
 * the progress timer act on the exercise's selected step. The properties convert the player's
 * millisecond values to whole seconds.
 */
using System;
using Xamarin.Forms;
using MiveLio.ViewModel;

namespace MiveLio
{
    public class AudioEngine
    {
        public event EventHandler PlayCompleted;
        public event EventHandler PlayProgress;
        private Exercise _exercise;
        private IAudioPlayer _player;
        /// <summary>
        /// The engine that last subscribed to the shared player; a new engine removes its handlers.
        /// </summary>
        private static AudioEngine _subscribed;
        public ImageSource Image { get; private set; }
        public String ExerciseTitle
        {
            get
            {
                return _exercise.Title;
            }
        }

        public Step Step
        {
            get
            {
                return _exercise.SelectedItem;
            }
        }
        public int StepCount
        {
            get
            {
                return _exercise.Steps.Count;
            }
        }
        /// <summary>
        /// Integer division truncates: a 125400 ms track reports 125.
        /// </summary>
        public Int64 TrackLength
        {
            get
            {
                return _player.GetLength() / 1000;
            }
        }

        public Boolean IsPlaying
        {
            get
            {
                return _player.IsPlaying;
            }
        }

        /// <summary>
        /// The position is cast to int before dividing, so 65999 ms reads as 65 seconds.
        /// </summary>
        public Int32 ElapsedSeconds
        {
            get
            {
                return (int)_player.GetCurrentPosition() / 1000;
            }
        }

        public AudioEngine(Exercise exercise)
        {
            _exercise = exercise;
            _exercise.PropertyChanged += ExercisePropertyChanged;
            _player = App.Instance.Plattform.AudioPlayer;

            //In case the player still has some mechanism until it is released/closed, we want to get rid of additional event handlers.
            if (_subscribed != null)
            {
                // The removal uses the previous engine's own method references, so the shared
                // player no longer holds delegates pointing at that engine or its exercise.
                _player.OpenCompleted -= _subscribed._player_OpenCompleted;
                _player.PlayCompleted -= _subscribed._player_PlayCompleted;
                _subscribed._exercise.PropertyChanged -= _subscribed.ExercisePropertyChanged;
            }

            // Pausing, then releasing and closing, leaves the player unopened, so the first Play
            // call goes through Open with the selected step's file.
            if (_player.IsPlaying)
                _player.Pause();
            if (_player.IsOpened)
            {
                _player.Release();
                _player.Close();
            }
            _player.OpenCompleted += _player_OpenCompleted;
            _player.PlayCompleted += _player_PlayCompleted;
            _subscribed = this;
        }

        private void _player_OpenCompleted(object sender, EventArgs e)
        {
        }

        private void _player_PlayCompleted(object sender, EventArgs e)
        {
            // Sleep stories never raise PlayCompleted, so listeners get no end-of-track
            // notification for them.
            if (!_exercise.Id.Equals(Constants.ExIdSleepStories))
            {
                PlayCompleted?.Invoke(this, new EventArgs());
            }
        }

        public void Play()
        {
            // Opens the selected step's file when nothing is open; otherwise resumes the already
            // opened track from its current position.
            if (!_player.IsOpened)
                _player.Open(_exercise.SelectedItem.AudioFile, true);
            else
                _player.Play();
            // Raises PlayProgress once per second; returning IsPlaying stops the timer at the
            // first tick after playback has paused or ended.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
             {
                 PlayProgress?.Invoke(this, new EventArgs());
                 return IsPlaying;
             });
        }
        public void Pause()
        {
            _player.Pause();
        }
        public void Stop()
        {
            _player.Release();
            _player.Close();
        }
        public void SkipNext()
        {
            Skip(1);
        }

        public void SkipPrevius()
        {
            Skip(-1);
        }

        private void Skip(int offset)
        {
            // Playback restarts only when SelectedIndex reads back different from before. Closing
            // first makes Play open the new step's file rather than resume the old one.
            var index = _exercise.SelectedIndex;
            _exercise.SelectedIndex = _exercise.SelectedIndex + offset;
            if (index != _exercise.SelectedIndex)
            {
                _player.Close();
                Play();
            }
        }

        /// <param name="position">in secounds</param>
        public void Seek(int position)
        {
            // Seconds become milliseconds in 64-bit arithmetic, e.g. 90 becomes 90000.
            _player.Seek(position * 1000L);
        }

        private void ExercisePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        private void MoveNext()
        {
        }

        private void PrepareNextImage()
        {
        }

        private void PrepareNextAudio()
        {
        }
    }
}
