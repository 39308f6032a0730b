/*
 * Shows, read-only, the count lines handed over as navigation data.
 */
using Business;
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Stock
{
    /// <summary>
    /// Read-only list of the count lines already counted on the open stock-take.
    /// </summary>
    public class PanDianDetailQueryListViewModel : ViewModelBase
    {
        private ObservableCollection<QueryPanDianDetail> _PanDianDeails;
        public ObservableCollection<QueryPanDianDetail> PanDianDeails { get => _PanDianDeails; set { _PanDianDeails = value; OnPropertyChanged(); } }

        public override void InitializeAsync(object obj)
        {
            if (obj == null)
            {
                return;
            }
            // The data must be an IList of QueryPanDianDetail, and its items are copied into a new
            // collection; null leaves the list unset.
            PanDianDeails = new ObservableCollection<QueryPanDianDetail>((IList<QueryPanDianDetail>)obj);
        }
    }
}
