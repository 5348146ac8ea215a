/*
 * A Xamarin.Forms page whose content is a stack layout holding one fixed text label.
 */
using Xamarin.Forms;

namespace Briletec.Models
{
    public class DocumentStreamModel : ContentPage
    {
        public DocumentStreamModel()
        {
            Content = new StackLayout
            {
                Children = {
                    new Label { Text = "Hello ContentPage" }
                }
            };
        }

    }
}
