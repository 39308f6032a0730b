/*
 * One bar of a bar chart: a text label for the x axis and a numeric value, each raising a
 * property-changed notification so bindings see updates.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 柱状图的一根柱子
    /// </summary>
    public class Shap_Column : BindableObject
    {
        private string _ScaleValue_x;
        private float _Value;

        public string ScaleValue_x
        {
            get { return _ScaleValue_x; }
            set { _ScaleValue_x = value; OnPropertyChanged("ScaleValue_x"); }
        }

        public float Value
        {
            get { return _Value; }
            set { _Value = value; OnPropertyChanged("Value"); }
        }
    }
}
