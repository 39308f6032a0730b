/*
 * Loads this view's XAML markup at runtime, then assigns each named element in the loaded tree to
 * its matching field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Stock
{
    public partial class QueryPiaoOutOrderView : ContentView
    {
    	private void __InitComponentRuntime() {
    		// Building the element tree and its name scope comes first, because each lookup below
    		// searches that tree.
    		Xamarin.Forms.Xaml.Extensions.LoadFromXaml<QueryPiaoOutOrderView>(this, typeof(QueryPiaoOutOrderView));
    		// Each name string must match an x:Name in the markup, and the type argument must fit
    		// that element's type.
    		BackLayout = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Grid>((Xamarin.Forms.Element)this, "BackLayout");
    		myListView = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ListView>((Xamarin.Forms.Element)this, "myListView");
    		SearchLayout = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.RelativeLayout>((Xamarin.Forms.Element)this, "SearchLayout");
    		Picker_仓库选择 = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Picker>((Xamarin.Forms.Element)this, "Picker_仓库选择");
    		Picker_票状态选择 = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Picker>((Xamarin.Forms.Element)this, "Picker_票状态选择");
    	}
    }
}
