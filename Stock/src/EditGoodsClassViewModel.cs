/*
 * Adds or edits a goods category. InitializeAsync reads the navigation argument into the private
 * 分类 and the bound name, code and parent fields. Save copies 分类 with the edited name, and any
 * chosen parent, into a new GoodsType. Save and delete close the dialog only on success.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 新增或编辑商品分类（EditGoodsClassView，SelectGoodsClassView 打开的弹窗）。导航参数：null 新增上级分类，
    /// int 新增此上级分类（分类ID）下的分类，GoodsTypeQuery 编辑下级分类，GoodsType上级 编辑上级分类。
    /// 保存或删除后发送 "RefreshGoodsType"。
    /// </summary>
    public class EditGoodsClassViewModel : ViewModelBase
    {
        /// <summary>
        /// 正在编辑的分类；新增时分类ID为0
        /// </summary>
        GoodsType 分类 = new GoodsType();

        #region 属性
        private string _title;
        public string title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("title"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }

        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
        }

        /// <summary>
        /// 可选上级分类（新增下级分类时）
        /// </summary>
        private bool _IsEditable;
        public bool IsEditable
        {
            get { return _IsEditable; }
            set { _IsEditable = value; OnPropertyChanged("IsEditable"); }
        }

        private bool _IsShowDelete;
        public bool IsShowDelete
        {
            get { return _IsShowDelete; }
            set { _IsShowDelete = value; OnPropertyChanged("IsShowDelete"); }
        }

        private ObservableCollection<GoodsTypeQuery> _上级分类s;
        public ObservableCollection<GoodsTypeQuery> 上级分类s
        {
            get { return _上级分类s; }
            set { _上级分类s = value; OnPropertyChanged("上级分类s"); }
        }

        private GoodsTypeQuery _上级分类_Now;
        public GoodsTypeQuery 上级分类_Now
        {
            get { return _上级分类_Now; }
            set { _上级分类_Now = value; OnPropertyChanged("上级分类_Now"); }
        }
        #endregion

        #region 命令
        public ICommand SaveGoodsClass_Command => new Command(async () =>
        {
            // Only 名称 comes from the form; the ID, parent, code and order come from 分类, so a new
            // category is sent with ID 0.
            GoodsType save = new GoodsType { 分类ID = 分类.分类ID, 上级ID = 分类.上级ID, 分类编号 = 分类.分类编号, 序号 = 分类.序号, 名称 = 名称 };
            // The picked parent replaces 分类.上级ID only when the parent picker is in use and
            // something is selected; otherwise the parent passed in is kept.
            if (IsEditable && 上级分类_Now != null)
                save.上级ID = 上级分类_Now.分类ID;
            BizResult<bool> result = Biz_所有业务.doc_商品.Save_商品分类(save);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshGoodsType");
            await Service_界面跳转.CloseDialog();
        });

        public ICommand DeleteGoodsClass_Command => new Command(async () =>
        {
            // Deletes by 分类.分类ID; the delete button is shown only in edit mode, where that ID is
            // the passed category's.
            BizResult<bool> result = Biz_所有业务.doc_商品.Delete_商品分类(分类.分类ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshGoodsType");
            await Service_界面跳转.CloseDialog();
        });
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            // Unwraps to 父级分类 so that, when it holds a GoodsType, the edit branch below handles
            // it.
            if (navigationData is GoodsType上级 上级)
                navigationData = 上级.父级分类;
            if (navigationData is GoodsType 编辑)
            {
                // Keeps the passed object itself, not a copy; only its ID, parent, code and order
                // are read at save time.
                分类 = 编辑;
                title = "编辑";
                名称 = 编辑.名称;
                分类编号 = 编辑.分类编号;
                IsShowDelete = true;
                return;
            }
            // Any other argument, including null, takes the add path with 分类 left as a new
            // GoodsType.
            title = "新增";
            if (navigationData is int 上级ID)
            {
                分类.上级ID = 上级ID;
                BizResult<System.Collections.Generic.IList<GoodsTypeQuery>> result = Biz_所有业务.doc_商品.Query_商品分类("");
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    // On error the parent list stays unset and IsEditable stays false, so save
                    // keeps the 上级ID set above.
                    return;
                }
                // 上级分类是三位编号的分类（见 SelectGoodsClassViewModel）
                上级分类s = new ObservableCollection<GoodsTypeQuery>(result.Result_Data.Where(t => t.分类编号.Length == 3));
                // If the given ID is not among the three-digit categories, this is null and save
                // keeps 上级ID from 分类; for example, a missing ID 7 still saves with 上级ID 7.
                上级分类_Now = 上级分类s.FirstOrDefault(t => t.分类ID == 上级ID);
                IsEditable = true;
            }
        }
    }
}
