using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class App : Application
    {
        /// <summary>
        /// Screen size in layout units, set by the platform before the App is created.
        /// </summary>
        public static double ScreenWidth { get; set; }
        public static double ScreenHeight { get; set; }

        public App()
        {
            Resources.MergedDictionaries.Add(new LightTheme());
            Service_导航.ShowWindows(typeof(RegisterViewModel), null, true);
        }
    }
}
