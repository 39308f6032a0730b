/*
 * Pairs one first-level category with an observable list of its second-level ones, so they can be
 * shown grouped.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 一级商品分类及其二级分类
    /// </summary>
    public class GoodsType上级 : BindableObject
    {
        public GoodsType上级()
        {
        }

        /// <summary>
        /// Copies 子级分类 into a new ObservableCollection, so later changes to the passed list are not
        /// seen. A null list makes that collection constructor throw, and the parameterless
        /// constructor leaves both properties null.
        /// </summary>
        public GoodsType上级(GoodsTypeQuery 父级分类, List<GoodsTypeQuery> 子级分类)
        {
            this.父级分类 = 父级分类;
            this.子级分类 = new ObservableCollection<GoodsTypeQuery>(子级分类);
        }

        private GoodsTypeQuery _父级分类;
        public GoodsTypeQuery 父级分类
        {
            get { return _父级分类; }
            set { _父级分类 = value; OnPropertyChanged("父级分类"); }
        }

        private ObservableCollection<GoodsTypeQuery> _子级分类;
        public ObservableCollection<GoodsTypeQuery> 子级分类
        {
            get { return _子级分类; }
            set { _子级分类 = value; OnPropertyChanged("子级分类"); }
        }
    }
}
