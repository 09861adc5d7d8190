/*
 * Plays an exercise's audio steps through an AudioEngine and keeps the page in step with it:
 * progress events move the seek bar, the time label and the index of the step image shown. Images
 * live in two stacked groups, A and B. A new source is loaded into the hidden group, and once it
 * finishes loading that group is shown and the other becomes the next load target. A slow zoom
 * runs while a step has images. Opening the lesson text keeps the engine alive; any other
 * departure stops it and detaches the handlers.
 */
using System;
using System.ComponentModel;
using MiveLio.Controls;
using MiveLio.UiLogic;
using MiveLio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveLio
{
    public partial class StepPlayerPage : ContentPage
    {
        /// <summary>
        /// Zoom range of the image animation, which scales from 0.8 to 0.9 and back.
        /// </summary>
        private const double StartScale = 0.8;
        private const double EndScale = 0.9;

        /// <summary>
        /// Property name whose change signals that an image started or finished loading.
        /// </summary>
        private const string IsLoadingPropertyName = "IsLoading";
        /// <summary>
        /// Handle under which the zoom animation is committed, queried and aborted.
        /// </summary>
        private const string AnimationA = "AnimationA";

        private AudioEngine _engine = null;

        /// <summary>
        /// The group that receives the next image source; after each swap it points at the hidden
        /// group.
        /// </summary>
        private Image CurrentBackground = null;
        private Image CurrentImage = null;

        private int CurrentImageIndex = 0;
        /// <summary>
        /// Set while the lesson text page is opened over this one, so OnDisappearing keeps the
        /// engine and handlers.
        /// </summary>
        private bool _goesToDescription = false;
        /// <summary>
        /// True while the page itself moves the seek bar, so that move is not taken as a user seek.
        /// </summary>
        private bool _seekBarFromCode = false;

        /// <summary>
        /// Holds ImageA and ImageB on top of each other and is the target of the zoom animation.
        /// </summary>
        private RelativeLayout rootLayout;
        private Image ImageA;
        private Image ImageB;

        public StepPlayerPage(Exercise exercise)
        {
            Title = exercise.Title;
            InitializeComponent();

            rootLayout = new RelativeLayout();
            // The constraints read placeHolder's position and size, so this layout covers the
            // placeholder; RaiseChild then puts it above Root's other children.
            Root.Children.Add(rootLayout,
                        Constraint.RelativeToParent((RelativeLayout v) => { return placeHolder.X; }),
                        Constraint.RelativeToParent((RelativeLayout v) => { return placeHolder.Y; }),
                        Constraint.RelativeToParent((RelativeLayout v) => { return placeHolder.Width; }),
                        Constraint.RelativeToParent((RelativeLayout v) => { return placeHolder.Height; }));

            this.Root.RaiseChild(rootLayout);

            ImageA = new Image();
            rootLayout.Children.Add(ImageA,
                                      Constraint.RelativeToParent((RelativeLayout v) => { return 0.0; }),
                                      Constraint.RelativeToParent((RelativeLayout v) => { return 0.0; }),
                                      Constraint.RelativeToParent((RelativeLayout v) => { return placeHolder.Width; }),
                                      Constraint.RelativeToParent((RelativeLayout v) => { return placeHolder.Height; })
                                  );

            ImageB = new Image();
            rootLayout.Children.Add(ImageB,
                          Constraint.RelativeToParent((RelativeLayout v) => { return 0.0; }),
                          Constraint.RelativeToParent((RelativeLayout v) => { return 0.0; }),
                          Constraint.RelativeToParent((RelativeLayout v) => { return placeHolder.Width; }),
                          Constraint.RelativeToParent((RelativeLayout v) => { return placeHolder.Height; })
                      );


            btnLessonText.Clicked += BtnLessonText_Clicked;
            btnPlay.Clicked += BtnPlay_Clicked;
            btnPause.Clicked += BtnPause_Clicked;
            btnBack.Clicked += BtnBack_Clicked;
            btnNext.Clicked += BtnNext_Clicked;
            seekBar.ValueChanged += SeekBarValueChanged;
            seekBar.Value = 0;
            // Group A is the first load target, so at the start only group A listens for loading.
            CurrentBackground = BackgroundA;
            CurrentImage = ImageA;
            ImageA.PropertyChanged += ImageGroupA_PropertyChanged;
            BackgroundA.PropertyChanged += ImageGroupA_PropertyChanged;

            _engine = new AudioEngine(exercise);
            _engine.PlayCompleted += Player_Completed;
            _engine.PlayProgress += Engine_PlayProgress;
            CurrentImageIndex = 0;

            seekBar.Effects.Add(Effect.Resolve("SellaRex.ColoredSliderEffect"));
        }

        protected override void OnAppearing()
        {
            // Reset on every appearance, including the return from the lesson page, so a later
            // departure releases the engine.
            _goesToDescription = false;
            base.OnAppearing();
            // The image is set before playback starts; Play also runs again when the page comes
            // back from the lesson page.
            UpdateUI();
            _engine.Play();
            UpdateLengthView();
        }

        private void Engine_PlayProgress(object sender, System.EventArgs e)
        {
            try
            {
                _seekBarFromCode = true;
                // A zero length is not written to Maximum, so the bar keeps its last range until
                // the engine reports a length.
                if (_engine.TrackLength > 0)
                {
                    seekBar.Maximum = _engine.TrackLength;
                }

                seekBar.Value = _engine.ElapsedSeconds;
                _seekBarFromCode = false;

                if (_engine.Step.ImageCount > 0)
                {
                    // Each image gets an equal share of the track, at least a second, and the last
                    // image stays up to the end. Example: a 120 s track with 4 images gives 30 s
                    // each, so at 75 s the index is 2.
                    long imageStepDuration = Math.Max(1, _engine.TrackLength / _engine.Step.ImageCount);

                    // The index is clamped to the last image. Example: 100 s and 3 images give 33
                    // s each; at 99 s, 99 / 33 = 3 becomes 2.
                    int expectedImagePosition = (int)Math.Min(_engine.ElapsedSeconds / imageStepDuration, _engine.Step.ImageCount - 1);
                    if (expectedImagePosition != CurrentImageIndex)
                    {
                        CurrentImageIndex = expectedImagePosition;
                        UpdateUI();
                    }

                    // The eight-second zoom cycle ends on its own, so progress ticks restart it
                    // while the step has images.
                    if (!currentAnimationIsRunning())
                    {
                        playAnimation();
                    }
                }

                UpdateLengthView();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        private void SeekBarValueChanged(object sender, ValueChangedEventArgs args)
        {
            // Only jumps of more than 5 s that the page did not make itself count as a user seek.
            // This stops the engine seeking on its own ticks, resets and track changes.
            if (!_seekBarFromCode && System.Math.Abs(args.NewValue - args.OldValue) > 5)
            {
                // The new position is cut to whole seconds, so 42.7 seeks to 42.
                int newValue = (int)args.NewValue;
                _engine.Seek(newValue);
                UpdateLengthView();
            }
        }

        private void UpdateUI()
        {
            if (_engine.Step.HasImages)
            {
                BackgroundA.IsVisible = true;
                BackgroundB.IsVisible = true;
            }
            else
            {
                BackgroundA.IsVisible = false;
                BackgroundB.IsVisible = false;
            }

            // The source goes to the hidden group; the swap to that group happens when its loading
            // ends.
            var source = _engine.Step.ImageAtIndex(CurrentImageIndex);
            CurrentBackground.Source = source;
            CurrentImage.Source = source;


            // A step title is shown only when the exercise has more than one step.
            SubTitleLabel.Text = _engine.StepCount > 1 ? _engine.Step.Title : string.Empty;

            if (string.IsNullOrWhiteSpace(_engine.Step.Description))
            {
                btnLessonText.IsVisible = false;
            }
            else
            {
                btnLessonText.IsVisible = true;
            }

            NavigationService.UpdateNavBarTextColorAndIcons();
        }

        private void UpdateLengthView()
        {
            try
            {
                TimeSpan t = TimeSpan.FromSeconds(_engine.TrackLength);
                // Minutes come from TotalMinutes, so times past an hour keep counting minutes:
                // 4503 s shows as 75:03.
                string fileOverrallTime = string.Format("{0}:{1:00}", (int)t.TotalMinutes, t.Seconds);
                TimeSpan p = TimeSpan.FromSeconds(_engine.ElapsedSeconds);
                string playedTime = string.Format("{0}:{1:00}", (int)p.TotalMinutes, p.Seconds);

                this.LengthPos.Text = playedTime + " / " + fileOverrallTime;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex, Errors.AudioTrackGeneral);
            }
        }

        private void ImageGroupA_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IsLoadingPropertyName)
            {
                // Swaps only when both A images are done and A is still the load target. A is then
                // shown, and B is hidden, starts listening and becomes the next target. The zoom
                // restarts from its small end.
                if (!ImageA.IsLoading
                    && !BackgroundA.IsLoading
                    && CurrentBackground == BackgroundA)
                {
                    ImageA.Opacity = 1;
                    ImageA.PropertyChanged -= ImageGroupA_PropertyChanged;
                    BackgroundA.PropertyChanged -= ImageGroupA_PropertyChanged;

                    ImageB.Opacity = 0;
                    ImageB.PropertyChanged += ImageGroupB_PropertyChanged;
                    BackgroundB.PropertyChanged += ImageGroupB_PropertyChanged;

                    CurrentBackground = BackgroundB;
                    CurrentImage = ImageB;

                    if (_engine.Step.ImageCount != 0)
                    {
                        rootLayout.Scale = StartScale;
                    }
                }
            }
        }

        private void ImageGroupB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IsLoadingPropertyName)
            {
                if (!ImageB.IsLoading
                    && !BackgroundB.IsLoading
                    && BackgroundB.Source != null)
                {
                    ImageA.Opacity = 0;
                    ImageA.PropertyChanged += ImageGroupA_PropertyChanged;
                    BackgroundA.PropertyChanged += ImageGroupA_PropertyChanged;

                    ImageB.Opacity = 1;
                    ImageB.PropertyChanged -= ImageGroupB_PropertyChanged;
                    BackgroundB.PropertyChanged -= ImageGroupB_PropertyChanged;

                    CurrentBackground = BackgroundA;
                    CurrentImage = ImageA;

                    if (_engine.Step.ImageCount != 0)
                    {
                        rootLayout.Scale = StartScale;
                    }
                }
            }
        }

        private void Player_Completed(object sender, EventArgs e)
        {
            // Both resets run under the flag, so dropping the bar to zero is not taken as a user
            // seek.
            _seekBarFromCode = true;
            seekBar.Value = 0;
            // Moves to the next step; the bar is reset again after the skip, and UpdateUI shows
            // the new step.
            _engine.SkipNext();
            UpdateUI();
            seekBar.Value = 0;
            _seekBarFromCode = false;
        }

        private bool currentAnimationIsRunning()
        {
            return rootLayout.AnimationIsRunning(AnimationA);
        }

        private void stopAnimation()
        {
            rootLayout.AbortAnimation(AnimationA);
        }

        private void playAnimation()
        {
            // Any running cycle is aborted first, so each call on a step with images starts a
            // fresh cycle from StartScale.
            stopAnimation();

             if (_engine.Step.ImageCount != 0) 
             {

                var animationWrapper = new Animation();

                var simpleAnimation1 = new Animation(v => rootLayout.Scale = v, StartScale, EndScale,
                    Easing.Linear);
                var simpleAnimation2 = new Animation(v => rootLayout.Scale = v, EndScale, StartScale,
                    Easing.Linear);

                // Over 8000 ms, the first half scales up to EndScale and the second half back
                // down.
                animationWrapper.Add(0, 0.5, simpleAnimation1);
                animationWrapper.Add(0.5, 1, simpleAnimation2);

                animationWrapper.Commit(rootLayout, AnimationA, length: 8000);
            }
        }

        #region AudioHandlers

        private void BtnPause_Clicked(object sender, EventArgs e)
        {
            // Only one of the two buttons is visible at a time; pausing shows Play.
            _engine.Pause();
            btnPlay.IsVisible = true;
            btnPause.IsVisible = false;
        }

        private void BtnPlay_Clicked(object sender, EventArgs e)
        {
            _engine.Play();
            btnPause.IsVisible = true;
            btnPlay.IsVisible = false;
        }

        #endregion

        private void BtnNext_Clicked(object sender, System.EventArgs e)
        {
            _engine.SkipNext();
            // UpdateUI uses the current image index; the next progress tick recomputes it from the
            // elapsed time.
            UpdateUI();
        }

        private void BtnBack_Clicked(object sender, System.EventArgs e)
        {
            _engine.SkipPrevius();
            UpdateUI();
        }

        private void BtnLessonText_Clicked(object sender, System.EventArgs e)
        {
            // Set before the push, because OnDisappearing runs as the lesson page covers this one;
            // the lesson page gets the same engine.
            _goesToDescription = true;
            App.MDPage.Detail.Navigation.PushAsync(new LessionPage(_engine.Step, _engine));
        }

        protected override bool OnBackButtonPressed()
        {
            // Playback stops before the default back handling runs.
            stopPlayer();
            return base.OnBackButtonPressed();
        }

        protected override void OnDisappearing()
        {
            // Unless the lesson page is opening, leaving detaches the engine's events and all
            // image handlers, stops playback and drops the engine reference.
            if (!_goesToDescription)
            {
                _engine.PlayCompleted -= Player_Completed;
                _engine.PlayProgress -= Engine_PlayProgress;
                stopPlayer();
                _engine = null;
                ImageA.PropertyChanged -= ImageGroupA_PropertyChanged;
                BackgroundA.PropertyChanged -= ImageGroupA_PropertyChanged;
                ImageB.PropertyChanged -= ImageGroupB_PropertyChanged;
                BackgroundB.PropertyChanged -= ImageGroupB_PropertyChanged;
            }
            base.OnDisappearing();
        }

        public void stopPlayer()
        {
            _engine.Stop();
            // Only the pause button is hidden; the play button's visibility is left as it was.
            btnPause.IsVisible = false;
        }
    }
}
