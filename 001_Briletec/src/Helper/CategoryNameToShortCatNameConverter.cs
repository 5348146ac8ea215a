/*
 * A ContentPage that shows only a fixed label in a StackLayout; it converts nothing.
 */
using Briletec.Local_Data;
using Xamarin.Forms;

namespace Briletec.Helper
{
    public class CategoryNameToShortCatNameConverter:ContentPage
    {
        public CategoryNameToShortCatNameConverter()
        {
            StackLayout stackLayout = new StackLayout();
            stackLayout.Children.Add(new Label() { Text = "Hello ContentPage" });
            Content = stackLayout;
        }
    }
}
