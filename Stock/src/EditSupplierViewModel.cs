/*
 * Loads the expense payment methods first, then either starts a blank supplier or fetches the one
 * whose ID was passed. Both start-up paths fill the category list through Refresh供应商分类_Command,
 * and the small-item messages reuse that same command. Saving copies the chosen category name,
 * payment method and stopped flag back onto supplier before Save_供应商. The two small-item
 * subscriptions made in InitializeAsync are removed again in OnEvent_关闭页.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 新增或编辑供应商（EditSupplierView），照 EditCustomerViewModel 的样子：导航参数是供应商ID，null 为新增。
    /// 供应商分类是小资料（SmallItemsType.供应商分类），默认付款方式是付款方式里的一项。
    /// 保存、删除后发送 "RefreshSupplierList"；新增时发送 "focusSupplierName" 让页面聚焦名称。
    /// </summary>
    public class EditSupplierViewModel : ViewModelBase
    {
        SupplierChoose _supplier;
        ObservableCollection<SmallItems> _供应商分类s;
        SmallItems _供应商分类_Now;
        ObservableCollection<FinanceZiChan> _Finances;
        FinanceZiChan _Finance_Now;
        Boolean _已停用;
        Boolean _is_Have小资料编辑权;

        #region -----属性------
        /// <summary>
        /// 供应商
        /// </summary>
        public SupplierChoose supplier
        {
            get { return _supplier; }
            set { _supplier = value; OnPropertyChanged("supplier"); }
        }
        /// <summary>
        /// 供应商分类列表
        /// </summary>
        public ObservableCollection<SmallItems> 供应商分类s
        {
            get { return _供应商分类s; }
            set { _供应商分类s = value; OnPropertyChanged("供应商分类s"); }
        }
        /// <summary>
        /// 当前的供应商分类
        /// </summary>
        public SmallItems 供应商分类_Now
        {
            get { return _供应商分类_Now; }
            set { _供应商分类_Now = value; OnPropertyChanged("供应商分类_Now"); }
        }
        /// <summary>
        /// 付款方式列表
        /// </summary>
        public ObservableCollection<FinanceZiChan> Finances
        {
            get { return _Finances; }
            set { _Finances = value; OnPropertyChanged("Finances"); }
        }
        /// <summary>
        /// 默认付款方式
        /// </summary>
        public FinanceZiChan Finance_Now
        {
            get { return _Finance_Now; }
            set { _Finance_Now = value; OnPropertyChanged("Finance_Now"); }
        }
        /// <summary>
        /// 是否已停用
        /// </summary>
        public Boolean 已停用
        {
            get { return _已停用; }
            set { _已停用 = value; OnPropertyChanged("已停用"); }
        }
        /// <summary>
        /// 是否有小资料权限
        /// </summary>
        public Boolean is_Have小资料编辑权
        {
            get { return _is_Have小资料编辑权; }
            set { _is_Have小资料编辑权 = value; OnPropertyChanged("is_Have小资料编辑权"); }
        }
        #endregion

        #region ------命令-------
        /// <summary>
        /// 编辑小资料中的供应商分类；改动经 SaveSmallItem、DeleteSmallItem 消息刷新列表。
        /// </summary>
        public ICommand EditSupplierType_Command => new Command(async () =>
        {
            await Service_界面跳转.ShowWindows(typeof(SmallItemViewModel), SmallItemsType.供应商分类, false, "编辑供应商分类");
        });

        /// <summary>
        /// 刷新供应商分类，按名称保留原来的选择
        /// </summary>
        public ICommand Refresh供应商分类_Command => new Command(() =>
        {
            BizResult<IList<SmallItems>> result = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.供应商分类, "");
            if (!String.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The name is taken before the list is replaced: the current selection if there is
            // one, otherwise the supplier's stored category, so on first load a saved supplier's
            // category is reselected. With neither, 名称 is null.
            string 名称 = 供应商分类_Now?.名称 ?? supplier?.供应商分类;
            供应商分类s = new ObservableCollection<SmallItems>(result.Result_Data);
            // Matches the remembered name against the fresh list rather than keeping the old item
            // reference.
            供应商分类_Now = Biz_所有业务.doc_小资料.Query_小资料(供应商分类s, 名称);
        });

        public ICommand SaveSupplier_Command => new Command(async () =>
        {
            // supplier stays null when InitializeAsync returned early on a failed query, so saving
            // is refused here instead of dereferencing it.
            if (supplier == null)
            {
                Toast("供应商没有初始化,请重新打开窗口");
                return;
            }
            if (String.IsNullOrEmpty(supplier.名称))
            {
                Toast("请输入供应商名称");
                return;
            }
            // With no category selected, the supplier keeps whatever 供应商分类 it was loaded with.
            if (供应商分类_Now != null)
            {
                supplier.供应商分类 = 供应商分类_Now.名称;
            }
            // When no payment method is selected this stores 0 and an empty name; for example, a
            // new supplier with an empty Finances list saves 0 and "".
            supplier.默认资产分类ID = Finance_Now == null ? 0 : Finance_Now.资产分类ID;
            supplier.默认付款方式 = Finance_Now == null ? "" : Finance_Now.名称;
            // The bound bool becomes the 1/0 flag held on the supplier record, the reverse of the
            // mapping in InitializeAsync.
            supplier.已停用 = 已停用 ? 1 : 0;

            var result = Biz_所有业务.doc_供应商.Save_供应商(supplier);
            if (!String.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshSupplierList");
            await Service_界面跳转.CloseWindows();
        });

        public ICommand DeleteSupplier_Command => new Command(async () =>
        {
            // The menu button that runs this is added only for an existing supplier; declining the
            // confirmation leaves everything unchanged.
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                return;
            BizResult<bool> result = Biz_所有业务.doc_供应商.Delete_供应商(supplier.供应商ID);
            if (!String.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            Toast("删除成功!");
            MessagingCenter.Send(this, "RefreshSupplierList");
            await Service_界面跳转.CloseWindows();
        });
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            is_Have小资料编辑权 = Biz_所有业务.sys_操作员.isHaveRight_菜单_基本资料();
            // These subscriptions are made before any early return, so the categories are
            // refreshed on small-item changes even after a failed load.
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "SaveSmallItem", sender => Refresh供应商分类_Command.Execute(null));
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "DeleteSmallItem", sender => Refresh供应商分类_Command.Execute(null));

            // A failure here returns before supplier is created or looked up, which leaves
            // supplier null and the category list unloaded.
            BizResult<IList<FinanceZiChan>> result = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.支出, 0);
            if (!String.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            Finances = new ObservableCollection<FinanceZiChan>(result.Result_Data);

            if (navigationData == null)
            {
                supplier = new SupplierChoose();
                // A new supplier defaults to the first payment method, or to none when the list is
                // empty.
                Finance_Now = Finances.Count == 0 ? null : Finances[0];
                Refresh供应商分类_Command.Execute(null);
                MessagingCenter.Send(this, "focusSupplierName");
                return;
            }

            // 已有的供应商：只有它才能删除
            MenubtnLists.Add(new Menubtn("whitedelete.png", true, DeleteSupplier_Command));
            // navigationData is cast straight to int, so any non-null argument must be a boxed
            // supplier ID.
            BizResult<SupplierAndType> found = Biz_所有业务.doc_供应商.Query_Supplier_byID((int)navigationData);
            if (!String.IsNullOrEmpty(found.ErrorMessage))
            {
                Toast(found.ErrorMessage);
                return;
            }
            supplier = found.Result_Data.supplier;
            // A stored 1 means stopped; any other value shows as active.
            已停用 = supplier.已停用 == 1;
            // The default payment method is found by 默认资产分类ID within the already loaded Finances,
            // so that list has to be filled first.
            Finance_Now = Biz_所有业务.finance_资金管理.GetFinanceZiChan(Finances, supplier.默认资产分类ID);
            // This runs after supplier is set, so the fallback name inside the refresh is the
            // loaded supplier's category.
            Refresh供应商分类_Command.Execute(null);
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // Offers the same delete command as the menu button, including its confirmation.
            Service_对话框.ActionSheet(GetType(), "", new Acr.UserDialogs.ActionSheetOption("删除", () => DeleteSupplier_Command.Execute(null)));
        }

        public override bool OnEvent_关闭页()
        {
            // Removes both subscriptions made in InitializeAsync.
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "SaveSmallItem");
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "DeleteSmallItem");
            return true;
        }
    }
}
