using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MiveLio.ViewModel
{
    /// <summary>
    /// Change notification for the view models; without a name the caller's member name is used.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
