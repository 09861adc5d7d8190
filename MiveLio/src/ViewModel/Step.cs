/*
 * Read-only step model. At construction it resolves its image and audio names to file paths under
 * the exercise folder, and it hands out images by index, falling back to a placeholder path.
 */
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using System;
using System.Linq;

namespace MiveLio.ViewModel
{
	public class Step:BaseViewModel
	{
		private IList<string> _images;
		private readonly string _placeholderImage;

		public string Id {get;private set;}
		public string Title {get;private set;}
		public string SubTitle {get;private set;}
		public string AudioFile {get;private set;}
		public string Description {get;private set;}
		public int CurrentImageIndex {get;private set;}
		public bool HasImages { get { return _images.Count > 0; } }
		public int ImageCount { get { return _images.Count; } }
		public Step(string exerciseId,MiveLio.Api.Models.ExerciseStep apiObj)
		{
			this.Description = apiObj.Description;
			this.SubTitle = apiObj.SubTitle;
			this.Title = apiObj.Title;
			this.Id = apiObj.Id;
			_images = new List<string>();
			var fileAccess = App.Instance.Plattform.FileAccess;
			// The placeholder path is set only when the API step has no images, so for steps with
			// images it stays null.
			if( apiObj.ImageFiles.Count > 0)
			{
				foreach(var img in apiObj.ImageFiles)
				{
					_images.Add( fileAccess.GetFileName(Path.Combine(exerciseId,img)));
				}
			}
			else
			{
				// we have a placeholer
				_placeholderImage = fileAccess.GetFileName(Files.PlayerImagePlaceholder);
			}
			this.AudioFile = fileAccess.GetFileName(Path.Combine(exerciseId,apiObj.AudioFile));
			// Starts at -1, before the first valid index.
			this.CurrentImageIndex = -1;
		}
		public string ImageAtIndex(int index)
		{
			try
			{
				// An index at or past the image count returns the placeholder, and a negative
				// index throws inside the try and also returns it. With 2 images, index 2 gives
				// the placeholder.
				if(index < _images.Count)
				{
					return _images[index];
				}
				return _placeholderImage;
			}
			catch(Exception ex)
			{
				ExceptionHandler.Handle(ex);
				return _placeholderImage;
			}
		}
	
		

		

	}
}
