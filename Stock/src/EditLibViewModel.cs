/*
 * Backs a dialog that saves or deletes a single SaveLib record. InitializeAsync must run first: it
 * replaces LibData with a fresh SaveLib and sets IsEditable from whether an argument was passed.
 * Both commands call the business layer with LibData. On an error message they show a toast and
 * keep the dialog open. On success they broadcast "RefreshLibs" and close the dialog.
 */
using System;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class EditLibViewModel : ViewModelBase
    {
        private SaveLib _LibData;
        private bool _IsEditable;

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand SaveLib_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    var result = Biz_所有业务.doc_仓库.Save_仓库(LibData);

                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }

                    // The message goes out before the dialog closes, so subscribers to
                    // "RefreshLibs" can reload the list first.
                    MessagingCenter.Send(this, "RefreshLibs");
                    await Service_导航.CloseDialog();
                    return;
                });
            }
        }

        public ICommand DeleteLib_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Only 仓库ID is passed; after a null initialization it holds the fresh
                    // SaveLib's default value.
                    var result = Biz_所有业务.doc_仓库.Delete_仓库(LibData.仓库ID);

                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }

                    MessagingCenter.Send(this, "RefreshLibs");
                    await Service_导航.CloseDialog();
                    return;
                });
            }
        }

        public SaveLib LibData
        {
            get => _LibData;
            set
            {
                _LibData = value;
                OnPropertyChanged("LibData");
            }
        }

        public bool IsEditable
        {
            get => _IsEditable;
            set
            {
                _IsEditable = value;
                OnPropertyChanged("IsEditable");
            }
        }

        public override void InitializeAsync(object obj)
        {
            LibData = new SaveLib();

            // A null argument leaves LibData empty and IsEditable false.
            if (obj == null)
            {
                IsEditable = false;
                return;
            }

            // obj is expected to be a Lib; any other type makes the as-cast null and this line
            // throw. Values are copied field by field, so edits bound to LibData leave the passed
            // Lib unchanged.
            LibData.仓库ID = (obj as Lib).仓库ID;
            LibData.仓库名称 = (obj as Lib).仓库名称;
            LibData.备注 = (obj as Lib).备注;
            LibData.已停用 = (obj as Lib).已停用;
            IsEditable = true;
        }
    }
}
