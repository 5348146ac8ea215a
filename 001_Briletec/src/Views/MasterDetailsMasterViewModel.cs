using System.Collections.ObjectModel;

namespace Briletec.Views
{
    /// <summary>
    /// The menu's entries; Dashboard.LoadMenu fills them from the server.
    /// </summary>
    public class MasterDetailsMasterViewModel
    {
        public ObservableCollection<MasterDetailsMenuItem> MenuItems { get; } = new ObservableCollection<MasterDetailsMenuItem>();
    }
}
