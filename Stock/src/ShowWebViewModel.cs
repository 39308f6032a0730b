/*
 * Holds the Url shown by the web view, taken from the navigation data's ToString(). Null data
 * leaves the previous Url in place.
 */
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class ShowWebViewModel : ViewModelBase
    {
        private string _Url;
        public string Url
        {
            get
            {
                return this._Url;
            }
            set
            {
                this._Url = value;
                this.OnPropertyChanged("Url");
            }
        }
        public override void InitializeAsync(object obj)
        {
            if(obj!=null)
            {
                Url = obj.ToString();
            }
        }
    }
}
