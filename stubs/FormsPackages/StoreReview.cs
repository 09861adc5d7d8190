// Stand-in for the NuGet package Plugin.StoreReview (not served here): CrossStoreReview.Current
// and its OpenStoreReviewPage, which opens the app's page in the store.
using System;
using Xamarin.Forms;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        void OpenStoreReviewPage(string appId);
    }

    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new StoreReviewImplementation();
    }

    /// <summary>
    /// Opens the store page of the app with the given package name.
    /// </summary>
    public class StoreReviewImplementation : IStoreReview
    {
        public void OpenStoreReviewPage(string appId)
        {
            Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=" + appId));
        }
    }
}
