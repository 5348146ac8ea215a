/*
 * Base for view models that raises PropertyChanged. Callers usually omit the name, and
 * CallerMemberName fills in the calling property's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Briletec.Models;
using Briletec.Helper;
using Xamarin.Forms;
using Xamarin.Essentials;
using Briletec.Views;

namespace Briletec.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string name = "")
        {
            // The null-conditional call skips raising the event when there are no subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
