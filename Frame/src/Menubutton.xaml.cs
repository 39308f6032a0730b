/*
 * Provides a reusable image-and-label menu button whose Title and ImageSource setters push values
 * straight into the lb label and the image element. A tap briefly flashes Menu_btn, then raises
 * click with this control as the sender, so handlers get the Menubutton itself and can read its
 * Tag, Title or ViewModel.
 */
using Acr.UserDialogs;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menubutton : ContentView
    {
        private object _Tag;
        /// <summary>
        /// This is bindable, so ImagePadding can be set from XAML or bindings. It defaults to 10 on
        /// every side.
        /// </summary>
        public static readonly BindableProperty ImagePaddingProperty = BindableProperty.Create("ImagePadding", typeof(Thickness), typeof(Menubutton), new Thickness(10.0));
        private string imageSource;
        private string title;

        public Thickness ImagePadding
        {
            get => (Thickness)GetValue(Menubutton.ImagePaddingProperty);
            set => SetValue(Menubutton.ImagePaddingProperty, value);
        }

        public object Tag { get => _Tag; set => _Tag = value; }

        public event Menubutton.ClickEventHandler click;

        public string ImageSource
        {
            get
            {
                return this.imageSource;
            }
            set
            {
                this.imageSource = value;
                // The string is turned into an image source by Xamarin's implicit
                // string-to-ImageSource conversion.
                this.image.Source = value;
            }
        }

        public bool IsShowMain { get; set; }

        public string ViewModel { get; set; }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                this.lb.Text = value;
            }
        }

        public Menubutton() => this.InitializeComponent();

        /// <summary>
        /// Sets only size requests, and layout may still assign other sizes.
        /// </summary>
        public Menubutton(double height, double width)
        {
            this.InitializeComponent();
            this.HeightRequest = height;
            this.WidthRequest = width;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // With no subscriber the tap does nothing, not even the highlight.
            if (this.click == null)
                return;
            this.Menu_btn.BackgroundColor = Color.LightSkyBlue;
            // The 50 ms highlight plus the 10 ms pause delay the click event by about 60 ms, so
            // the feedback is visible before the handler runs.
            await Task.Delay(50);
            this.Menu_btn.BackgroundColor = Color.Transparent;
            await Task.Delay(10);
            this.click(this);
        }

        public delegate void ClickEventHandler(object Sender);
    }
}
