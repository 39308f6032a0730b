using Frame;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Dialog that asks how a new stock-take is split (by supplier, by batch) and sends the choice
    /// under "CreatePanDianType" after it has closed.
    /// </summary>
    public class ChoosePanDianCreateTypeModel : ViewModelBase
    {
        private bool _是否区分供应商;
        private bool _是否区分批号;

        public ICommand Confirm_Command => new Command<object>(async obj =>
        {
            Result result = new Result();
            result.是否区分供应商 = 是否区分供应商;
            result.是否区分批号 = 是否区分批号;
            await Service_导航.CloseDialog();
            MessagingCenter.Send(this, "CreatePanDianType", result);
        });
        public bool 是否区分供应商 { get => _是否区分供应商; set { _是否区分供应商 = value; OnPropertyChanged(); } }
        public bool 是否区分批号 { get => _是否区分批号; set { _是否区分批号 = value; OnPropertyChanged(); } }

        public class Result
        {
            public bool 是否区分供应商 { get; set; }

            public bool 是否区分批号 { get; set; }
        }
    }
}
