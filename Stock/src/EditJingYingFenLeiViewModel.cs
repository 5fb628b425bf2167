/*
 * Backs the dialog that creates, edits or deletes one income or expense category. InitializeAsync
 * fills the bound properties from the category passed in, or for a new one sets only the income or
 * expense side. The save command packs those properties into a JingYingFenLei for Save_经营分类. On an
 * empty ErrorMessage, save and delete both set the return value to true and close the dialog; on
 * an error they toast it and keep the dialog open.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 经营分类弹窗（EditJingYingFenLeiView）：新增或修改（名称、备注、是否统计为费用）、删除一个收入或支出分类。
    /// </summary>
    public class EditJingYingFenLeiViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays at the default 0 unless an existing category was passed in, so Save_经营分类 gets 0
        /// for a new one.
        /// </summary>
        int 经营分类ID;

        public ICommand Save_经营分类_Command => new Command(async () =>
        {
            var r = Biz_所有业务.finance_资金管理.Save_经营分类(new JingYingFenLei
            {
                经营分类ID = 经营分类ID, 名称 = 名称, 备注 = 备注, 收入或支出 = 收入或支出, 是否统计为费用 = 是否统计为费用,
            });
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // Reached only on success, so a true return value means the category was saved or
            // deleted.
            SetReturnValue(true);
            await Service_界面跳转.CloseDialog();
        });

        public ICommand Delete_经营分类_Command => new Command(async () =>
        {
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消")) return;
            var r = Biz_所有业务.finance_资金管理.Delete_经营分类(经营分类ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            SetReturnValue(true);
            await Service_界面跳转.CloseDialog();
        });

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        private string _收入或支出;
        public string 收入或支出
        {
            get { return _收入或支出; }
            set { _收入或支出 = value; OnPropertyChanged("收入或支出"); }
        }

        private int _是否统计为费用;
        public int 是否统计为费用
        {
            get { return _是否统计为费用; }
            set { _是否统计为费用 = value; OnPropertyChanged("是否统计为费用"); }
        }

        private bool _IsShowDelete;
        public bool IsShowDelete
        {
            get { return _IsShowDelete; }
            set { _IsShowDelete = value; OnPropertyChanged("IsShowDelete"); }
        }

        /// <summary>
        /// 参数是要修改的分类，或新增分类所在的一页（JingYingFenLeiType）。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            if (navigationData is JingYingFenLei f)
            {
                经营分类ID = f.经营分类ID;
                名称 = f.名称;
                备注 = f.备注;
                收入或支出 = f.收入或支出;
                是否统计为费用 = f.是否统计为费用;
                // Only an existing category offers delete; a new one leaves IsShowDelete false.
                IsShowDelete = true;
            }
            else
            {
                // Here navigationData must be a boxed JingYingFenLeiType; any value other than 支出
                // gives "收入".
                收入或支出 = (JingYingFenLeiType)navigationData == JingYingFenLeiType.支出 ? "支出" : "收入";
            }
        }
    }
}
