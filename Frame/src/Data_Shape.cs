/*
 * Carries a bar chart's title, SkiaSharp color and column list as bindable values, each raising
 * OnPropertyChanged with its own name. Replacing Shaps raises a notification, but adding or
 * removing items only raises the collection's own events.
 */
using System.Collections.ObjectModel;
using SkiaSharp;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 柱状图数据
    /// </summary>
    public class Data_Shape : BindableObject
    {
        private string _MyTitle;
        private SKColor _ShapColor;
        private ObservableCollection<Shap_Column> _Shaps;

        public string MyTitle
        {
            get { return _MyTitle; }
            set { _MyTitle = value; OnPropertyChanged("MyTitle"); }
        }

        public SKColor ShapColor
        {
            get { return _ShapColor; }
            set { _ShapColor = value; OnPropertyChanged("ShapColor"); }
        }

        public ObservableCollection<Shap_Column> Shaps
        {
            get { return _Shaps; }
            set { _Shaps = value; OnPropertyChanged("Shaps"); }
        }
    }
}
