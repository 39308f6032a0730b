/*
 * Loads the Lib entries that Query_盘点单未盘仓库 returns for the 盘点单ID handed in. When one is picked, it
 * closes the dialog and broadcasts a Result under "ChoosePanDianLib" pairing that ID with the
 * Lib's 仓库ID. A query error is shown as a toast and closes the dialog instead.
 */
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class ChoosePanDianLibViewModel : ViewModelBase
    {
        private int _盘点单ID;
        private ObservableCollection<Lib> _Libs;
        /// <summary>
        /// A null selection is ignored, and any other item must be a Lib or the cast throws.
        /// </summary>
        public ICommand QueryLibDetail_Command => new Command<object>(async obj =>
        {
            if(obj == null)
            {
                return;
            }
            var lib = (Lib)obj;
            Result result = new Result();
            result.盘点单ID = 盘点单ID;
            result.仓库ID = lib.仓库ID;
            // Unlike the detail picker, this closes the dialog before sending the message.
            await Service_导航.CloseDialog();
            MessagingCenter.Send(this, "ChoosePanDianLib", result);
        });
        public int 盘点单ID { get => _盘点单ID; set { _盘点单ID = value; OnPropertyChanged(); } }
        public ObservableCollection<Lib> Libs { get => _Libs; set { _Libs = value; OnPropertyChanged(); } }
        public override async void InitializeAsync(object obj)
        {
            try
            {
                if (obj == null)
                {
                    Toast("传入参数错误");
                    return;
                }
                // The argument must be a boxed int, and the query call that follows is not
                // awaited.
                盘点单ID = (int)obj;
                var result = Biz_所有业务.doc_仓库.Query_盘点单未盘仓库(盘点单ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    await Service_导航.CloseDialog();
                    return;
                }

                Libs = new ObservableCollection<Lib>(result.Result_Data);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Message payload that pairs the 盘点单ID with the chosen 仓库ID.
        /// </summary>
        public class Result
        {
            public int 盘点单ID { get; set; }

            public int 仓库ID { get; set; }
        }
    }
}
