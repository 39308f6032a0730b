/*
 * Builds the page from its compiled XAML and hides the navigation bar that a NavigationPage would
 * otherwise draw above it.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPageView : ContentPage
    {
        public ObservableCollection<TestString> item { get; set; }
        public TestPageView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
       
    }

    public class TestString
    {
        public string Name { get; set; }
    }
}
