/*
 * Edits one SmallItems record in a dialog: InitializeAsync sets Data from the navigation argument,
 * or to a new item when none is passed. The save command sends Data to Save_小资料. If the error
 * message comes back empty, it broadcasts "SaveSmallItem" and closes the dialog; otherwise it
 * toasts the error.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public class EditSmallItemViewModel : ViewModelBase
    {
		public ICommand SaveSmallItem_Command
		{
			get
			{
				// Each read of this property builds a new Command instance.
				return new Command<object>(async obj =>
				{
					var data = Data;
					var res = Biz_所有业务.doc_小资料.Save_小资料(data);
					if (string.IsNullOrEmpty(res.ErrorMessage))
					{
						MessagingCenter.Send<EditSmallItemViewModel>(this, "SaveSmallItem");
						await Service_导航.CloseDialog();
					}
					else
					{
						Toast(res.ErrorMessage);
					}
				});
			}
		}

		private SmallItems _Data;
		public SmallItems Data
		{
			get { return _Data; }
			set { _Data = value; OnPropertyChanged(nameof(Data)); }
		}


		public override void InitializeAsync(object navigationData)
		{
			if (navigationData != null)
			{
				Data = (SmallItems)navigationData;
			}
			else
			{
				Data = new SmallItems();
			}
		}

    }
}
