/*
 * Code-behind for the slip page: a tapped product line is passed to EditZhangIn_Command, which a
 * subclass can override to use its own view model's command.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPiaoView : ContentView
    {
        public EditPiaoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 编辑帐的命令：采购退货单的页面(EditPiaoInTuiHuoView)换成它自己视图模型的
        /// </summary>
        protected virtual ICommand EditZhangIn_Command => ((EditPiaoViewModel)BindingContext).EditZhangIn_Command;

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // e.Item is the tapped line object, which the edit command receives as its parameter.
            EditZhangIn_Command.Execute(e.Item);
            // The selection is cleared so no row stays highlighted after the edit opens.
            ListView_商品.SelectedItem = null;
        }
    }
}
