/*
 * View model for one step of an exercise. The constructor copies the API step and its parent
 * exercise id. Initialize shows the first image and, when there are several, starts a repeating
 * timer that steps through them; Release stops that stepping. Each image name is resolved under a
 * folder named by the parent id and becomes CurrentImage only if that file exists.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace MiveLio.ViewModel
{
	public class ExerciseStep : BaseViewModel
	{
		private string id;
		private string audioFile;
		private ImageSource currentImage;
		private double _duration;
		private double _currentPosition;
		private string description;
		private string subTitle;
		private string title;

		private IList<string> imageFiles;

		public ExerciseStep(): base()
		{
			
		}

		public ExerciseStep(MiveLio.Api.Models.ExerciseStep apiObj, Exercise parent):this() {

			// Initialize's timer treats Duration as minutes, so every step built here spreads its
			// images over 100 minutes.
			Duration = 100;		   
			this.AudioFile = apiObj.AudioFile;
			this.Description = apiObj.Description;
			this.SubTitle = apiObj.SubTitle;
			this.Title = apiObj.Title;
			this.Id = apiObj.Id;
			this.ParentId = parent.Id;
			this.ImageFiles = apiObj.ImageFiles;
            // Guarantees a list, so the Count checks in Initialize and IsNotPlaceHolderImage also
            // work for steps without images.
            if (this.ImageFiles == null)
                this.ImageFiles = new List<string>();
		}
		public string Id
		{
			get { return this.id; }
			set
			{
				this.id = value;
				this.OnPropertyChanged();
			}
		}
		public bool IsActive { get; set; }
		public bool IsNotPlaceHolderImage
		{
			get { return imageFiles.Count>0; }
		}
		public string AudioFile
		{
			get { return this.audioFile; }
			set
			{
				this.audioFile = value;
				this.OnPropertyChanged();
			}
		}
		[JsonIgnore]
		public ImageSource CurrentImage
		{
			get { return this.currentImage; }
			set
			{
				this.currentImage = value;
				this.OnPropertyChanged();
			}
		}
		public double Duration
		{
			get { return this._duration; }
			set
			{
				this._duration = value;
				this.OnPropertyChanged();
			}
		}
		public TimeSpan DurationAsTimeSpan { get; set; }
		public double CurrentPosition
		{
			get { return this._currentPosition; }
			set
			{
				this._currentPosition = value;
				this.OnPropertyChanged();
			}
		}
		public string Description
		{
			get { return this.description; }
			set
			{
				this.description = value;
				this.OnPropertyChanged();
			}
		}
		public string SubTitle
		{
			get { return this.subTitle; }
			set
			{
				this.subTitle = value;
				this.OnPropertyChanged();
			}
		}
		public string Title
		{
			get { return this.title; }
			set
			{
				this.title = value;
				this.OnPropertyChanged();
			}
		}
		public IList<string> ImageFiles
		{
			get { return this.imageFiles; }
			set
			{
				this.imageFiles = value;
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// Requires ImageFiles to be non-null, which the API constructor ensures.
		/// </summary>
		internal void Initialize()
		{
			if (imageFiles.Count > 0)
			{
				this.CurrentImageFile = this.imageFiles[0];
			}
			// Image Timer
			if (imageFiles.Count > 1)
			{
				// Each image's share of the duration in ticks. With 100 minutes and 4 images: 100
				// × 600,000,000 / 4 = 15,000,000,000 ticks, i.e. 25 minutes per image.
				var timerInterval = (long)(this.Duration * TimeSpan.TicksPerMinute / imageFiles.Count);
				// Device.StartTimer repeats the callback while it returns true, so showNextImage's
				// result decides when stepping ends.
				Device.StartTimer(new TimeSpan(timerInterval), this.showNextImage);
			}
			this.IsActive = true;
		}

		public void Release()
		{
			IsActive = false;
		}
		private bool showNextImage() //show next image from current
		{
			int index = this.imageFiles.IndexOf(this.currentImageFile);
			index++;

			// Stops after the last image or once Release has cleared IsActive. A current file not
			// found in the list gives index -1 + 1 = 0, which restarts at the first image.
			bool hasNext = index < imageFiles.Count() && this.IsActive;
			if (hasNext)
			{
				CurrentImageFile = imageFiles[index];
			}

			return hasNext;
		}
		public string CurrentImageFile
		{
			get { return currentImageFile; }
			set
			{
				currentImageFile = value;
				if (!string.IsNullOrEmpty(this.ParentId))
				{
					IFileAccess ifileAccess = App.Instance.Plattform.FileAccess;
					var fileName = ifileAccess.GetFileName(Path.Combine(this.ParentId, this.currentImageFile));
					// A missing file leaves the previous CurrentImage shown, while
					// CurrentImageFile still changes and notifies.
					if (ifileAccess.FileExists(fileName))
					{
						this.CurrentImage = ImageSource.FromFile(fileName);
					}
				}
				this.OnPropertyChanged();
			}
		}

		public string ParentId { get; set; }
		private string currentImageFile;
	}
}
