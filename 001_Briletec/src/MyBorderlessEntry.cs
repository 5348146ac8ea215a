/*
 * Entry subclass that adds a bindable ReturnKeyType property, defaulting to Done, so XAML and
 * bindings can set it. The class adds no other behavior.
 */
using Xamarin.Forms;

namespace Briletec
{
    public class MyBorderlessEntry : Entry
    {
        #region Properties
        public const string ReturnKeyPropertyName = "ReturnKeyType";

        /// <summary>
        /// Registered under the same name that ReturnKeyPropertyName holds.
        /// </summary>
        public static readonly BindableProperty ReturnKeyTypeProperty =
        BindableProperty.Create("ReturnKeyType", typeof(ReturnKeyTypes), typeof(MyBorderlessEntry), ReturnKeyTypes.Done);

        public ReturnKeyTypes ReturnKeyType
        {
            get { return (ReturnKeyTypes)GetValue(ReturnKeyTypeProperty); }
            set { SetValue(ReturnKeyTypeProperty, value); }
        }
        #endregion
    }
}
