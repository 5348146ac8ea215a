/*
 * A WebView subclass that adds a bindable PdfSource string property. This class only stores the
 * value and does nothing else with it.
 */
using Xamarin.Forms;

namespace Briletec.CustomControls
{
    public class PdfViewer : WebView
    {
        /// <summary>
        /// The default is an empty string, and bindings default to two-way, so changes made in the
        /// control flow back to the source.
        /// </summary>
        public static readonly BindableProperty PdfSourceProperty =
            BindableProperty.Create(
                propertyName: "PdfSource",
                returnType: typeof(string),
                declaringType: typeof(PdfViewer),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.TwoWay);

        public string PdfSource
        {
            get => (string)GetValue(PdfSourceProperty);
            set => SetValue(PdfSourceProperty, value);
        }

    }
}
