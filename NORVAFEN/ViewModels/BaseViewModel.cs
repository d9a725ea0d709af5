/*
 * Base for the view models: implements INotifyPropertyChanged, and OnPropertychnaged raises
 * PropertyChanged for the given name, which defaults to the calling member's name through
 * CallerMemberName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NORVAFEN.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public BaseViewModel()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertychnaged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
