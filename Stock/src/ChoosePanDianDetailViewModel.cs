/*
 * Shows the QueryPanDianDetail items handed in on initialisation. When one is picked, it
 * broadcasts that item under "ChoosePanDianDetail" through MessagingCenter and then closes the
 * dialog.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class ChoosePanDianDetailViewModel : ViewModelBase
    {
        private ObservableCollection<QueryPanDianDetail> _PanDianDeails;
        /// <summary>
        /// Each read of this property builds a new Command, and a null selection does nothing.
        /// </summary>
        public ICommand SelectedLibDetail_Command => new Command<object>(async obj =>
        {
            if (obj == null)
            {
                return;
            }
            var query = (QueryPanDianDetail)obj;
            // The message is sent before the dialog is closed.
            MessagingCenter.Send(this, "ChoosePanDianDetail", query);
            await Service_导航.CloseDialog();
        });
        public ObservableCollection<QueryPanDianDetail> PanDianDeails { get => _PanDianDeails; set { _PanDianDeails = value; OnPropertyChanged(); } }
        public override void InitializeAsync(object obj)
        {
            try
            {
                if(obj == null)
                {
                    return;
                }

                // The argument must be an IList of QueryPanDianDetail or the cast throws; the
                // finally still clears IsBusy.
                var panDianDetails = (IList<QueryPanDianDetail>)obj;
                PanDianDeails = new ObservableCollection<QueryPanDianDetail>(panDianDetails);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
