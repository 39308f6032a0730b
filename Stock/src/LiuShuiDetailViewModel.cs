/*
 * Backs a dialog that shows one ZiJinLiuShui record: navigation hands the record to
 * InitializeAsync, which fills LiuShuiData, and the command closes the dialog.
 */
using Business;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 详情
    /// </summary>
    public class LiuShuiDetailViewModel : Frame.ViewModelBase
    {
        #region "命令"
        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand CloseWindow_Command => new Command(async (obj) =>
        {
            await Frame.Service_导航.CloseDialog();
        });
        #endregion
        #region "属性定义"
        ZiJinLiuShui _LiuShuiData;
        public ZiJinLiuShui LiuShuiData 
        {
            get { return _LiuShuiData; }
            set { _LiuShuiData = value; OnPropertyChanged("LiuShuiData"); } 
        }
        #endregion
        #region "构造"
        public override void InitializeAsync(object navigationData)
        {
            // Cleared first so a null or other-typed argument leaves no earlier record; the exact
            // type comparison also rejects subclasses.
            LiuShuiData = null;
            if (navigationData != null && navigationData.GetType()==typeof(ZiJinLiuShui))
            {
                LiuShuiData = navigationData as ZiJinLiuShui;

            }
        }
        
        #endregion
    }
}
