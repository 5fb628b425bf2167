/*
 * Drives the payment screen for a single returned-goods bill. It receives the bill context at
 * navigation, loads the payment methods and the supplier's default method, and keeps the paid
 * amount and the remainder (debt or discount) in step. On audit it checks the numbers and posts an
 * audit request by message. The 付款金额 setter recomputes 欠款或优惠金额 from the context total, and the
 * Now付款方式 setter can force both values for a full-debt method, so the context must be set before
 * either is assigned. ChangeYouHui toggles whether the remainder counts as discount or debt, and
 * the audit reads that flag when building the request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
  public class PayInLibTuiHuoViewModel : ViewModelBase
  {
    收付款_窗口传参 _收付款窗口传参;
    decimal _付款金额;
    decimal _欠款或优惠金额;
    string _收款人;
    string _付款人;
    string _备注;
    ObservableCollection<FinanceZiChan> _付款方式;
    FinanceZiChan _Now付款方式;
    bool _is优惠;
    string _btn_优惠欠款_Text;
    string _lb_优惠欠款_Text;
    bool _付款金额_IsEnabled;

    /// <summary>
    /// Each read of this property builds a new Command, and the command does not wait for the async
    /// audit handler it starts.
    /// </summary>
    public ICommand AuditPiao_Command
    {
      get
      {
        return new Command<object>(async (info) =>
        {
          await AuditPiaoAsync(info);
        });
      }
    }
    public ICommand ChangeYouHui_Command
    {
      get
      {
        return new Command<object>(async (info) =>
        {
          await ChangeYouHui(info);
        });
      }
    }
    public 收付款_窗口传参 收付款窗口传参
    {
      get
      {
        return _收付款窗口传参;
      }
      set
      {
        _收付款窗口传参 = value;
        OnPropertyChanged("收付款窗口传参");
      }
    }
    public decimal 付款金额
    {
      get
      {
        return _付款金额;
      }
      set
      {
        _付款金额 = value;
        // The remainder is the total minus the payment; with a total of -100 and a payment of -60
        // it becomes -40.
        if (收付款窗口传参 != null)
        {
          欠款或优惠金额 = 收付款窗口传参.总应收付金额 - _付款金额;
        }
        OnPropertyChanged("付款金额");
      }
    }
    public decimal 欠款或优惠金额
    {
      get
      {
        return _欠款或优惠金额;
      }
      set
      {
        _欠款或优惠金额 = value;
        OnPropertyChanged("欠款或优惠金额");
      }
    }
    public string 收款人
    {
      get
      {
        return _收款人;
      }
      set
      {
        _收款人 = value;
        OnPropertyChanged("收款人");
      }
    }
    public string 付款人
    {
      get
      {
        return _付款人;
      }
      set
      {
        _付款人 = value;
        OnPropertyChanged("付款人");
      }
    }
    public string 备注
    {
      get
      {
        return _备注;
      }
      set
      {
        _备注 = value;
        OnPropertyChanged("备注");
      }
    }
    public ObservableCollection<FinanceZiChan> 付款方式
    {
      get
      {
        return _付款方式;
      }
      set
      {
        _付款方式 = value;
        OnPropertyChanged("付款方式");
      }
    }
    public FinanceZiChan Now付款方式
    {
      get
      {
        return _Now付款方式;
      }
      set
      {
        _Now付款方式 = value;

        // Input is re-enabled on every selection, so moving away from a full-debt method unlocks
        // the amount again.
        付款金额_IsEnabled = true;
        // For a full-debt method the payment is set to 0 first, which through the 付款金额 setter
        // already makes the remainder equal the total. The next assignment repeats that value, and
        // discount mode is switched to debt because the whole amount is owed.
        if (Biz_所有业务.finance_资金管理.is全额欠款(value))
        {
          付款金额 = 0;
          付款金额_IsEnabled = false;
          欠款或优惠金额 = 收付款窗口传参.总应收付金额;
          if (is优惠)
          {
            ChangeYouHui();
          }
        }

        OnPropertyChanged("Now付款方式");
      }
    }
    public bool is优惠
    {
      get
      {
        return _is优惠;
      }
      set
      {
        _is优惠 = value;
        OnPropertyChanged("is优惠");
      }
    }
    public string btn_优惠欠款_Text
    {
      get
      {
        return _btn_优惠欠款_Text;
      }
      set
      {
        _btn_优惠欠款_Text = value;
        OnPropertyChanged("btn_优惠欠款_Text");
      }
    }
    public string lb_优惠欠款_Text
    {
      get
      {
        return _lb_优惠欠款_Text;
      }
      set
      {
        _lb_优惠欠款_Text = value;
        OnPropertyChanged("lb_优惠欠款_Text");
      }
    }
    public bool 付款金额_IsEnabled
    {
      get
      {
        return _付款金额_IsEnabled;
      }
      set
      {
        _付款金额_IsEnabled = value;
        OnPropertyChanged("付款金额_IsEnabled");
      }
    }


    public override void InitializeAsync(object navigationData)
    {
      // Only an exact 收付款_窗口传参 instance is accepted; null or any other type leaves the screen
      // without context.
      if (navigationData != null && navigationData.GetType() == typeof(收付款_窗口传参))
      {
        收付款窗口传参 = (收付款_窗口传参)navigationData;
        // The screen handles exactly one bill, because the audit later reads only 票列表[0].
        if (收付款窗口传参.Get_票数量() != 1)
        {
          Toast("票信息错误");
          return;
        }
        付款金额_IsEnabled = true;
        // Setting is优惠 to true and then toggling leaves the screen in debt mode with the matching
        // label and button texts. ChangeYouHui contains no await, so it finishes before
        // Initia_Data runs.
        is优惠 = true;
        ChangeYouHui();
        Initia_Data();

      }
    }
    async void Initia_Data()
    {
      // Methods are queried for the 退货 payment type and the linked unit; an error message stops
      // loading and leaves no method selected.
      BizResult<IList<FinanceZiChan>> 付款方式集合= Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.退货, 收付款窗口传参.关联单位ID);
      if (!string.IsNullOrEmpty(付款方式集合.ErrorMessage))
      {
        Toast(付款方式集合.ErrorMessage);
        return;
      }
      付款方式 = new ObservableCollection<FinanceZiChan>(new List<FinanceZiChan>(付款方式集合.Result_Data));

      BizResult<SupplierAndType> 供应商 = Biz_所有业务.doc_供应商.Query_Supplier_byID(收付款窗口传参.关联单位ID);
      if (!string.IsNullOrEmpty(供应商.ErrorMessage))
      {
        Toast(供应商.ErrorMessage);
        return;
      }
      // The full amount is paid and the difference starts at zero; a full-debt method chosen below
      // turns it all into debt.
      付款金额 = 收付款窗口传参.总应收付金额;
      欠款或优惠金额 = 0;
      // The supplier's default asset category picks the preselected method from the loaded list.
      // If none matches, the first method is used, and with an empty list nothing is selected.
      FinanceZiChan 默认付款方式 = Biz_所有业务.finance_资金管理.get_资产分类_By_资产分类ID(this.付款方式, 供应商.Result_Data.supplier.默认资产分类ID);
      if (默认付款方式 != null)
      {
        Now付款方式 = 默认付款方式;
      }
      else
      {
        if (this.付款方式 != null && this.付款方式.Count > 0)
        {
          Now付款方式 = this.付款方式[0];
        }
      }
    }
    async Task ChangeYouHui(object obj = null)
    {
      if (is优惠)
      {
        lb_优惠欠款_Text = "欠款金额";
        is优惠 = false;
        btn_优惠欠款_Text = "切换为优惠额";
      }
      else
      {
        lb_优惠欠款_Text = "优惠";
        is优惠 = true;
        btn_优惠欠款_Text = "切换为欠款额";
      }
    }

    async Task AuditPiaoAsync(object obj = null)
    {
      // The payment must lie between the total and zero: with a total of -100, a payment of 10
      // fails here, -120 fails the next check, and -60 passes both.
      if (付款金额 > 0)
      {
        Toast("付款金额应小于零");
        return;
      }
      if (付款金额 < 收付款窗口传参.总应收付金额)
      {
        Toast("付款金额应大于应付金额");
        return;
      }
      if (Now付款方式 == null)
      {
        Toast("请选择付款方式");
        return;
      }
      // With a supplier prepayment method, the prepaid balance 预收付金额 must not be below the
      // payment.
      if (Biz_所有业务.finance_资金管理.is供应商预付款(Now付款方式) == true && 收付款窗口传参.预收付金额 < 付款金额)
      {
        Toast("供应商预付款金额不足");
        return;
      }
      if (Biz_所有业务.finance_资金管理.is全额欠款(Now付款方式) == true)
      {
        if (付款金额 != 0)
        {
          Toast("全额欠款 付款方式下，付款金额应零");
          return;
        }
        if (欠款或优惠金额 != 收付款窗口传参.总应收付金额)
        {
          Toast("全额欠款 付款方式下，欠款额应等于应付金额");
          return;
        }
      }
      // The payment plus the remainder must equal the total exactly, for example -60 + -40 = -100.
      if (付款金额 + 欠款或优惠金额 != 收付款窗口传参.总应收付金额)
      {
        Toast("付款金额+欠款或优惠金额应等于应付金额");
        return;
      }


      // The bill count is checked again because the request carries a single detail row for the
      // first bill.
      if (收付款窗口传参.Get_票数量() != 1)
      {
        Toast("票信息错误");
        return;
      }

      if (!await ShowConfirmAsync("确认过账吗?", "提示", "确认", "取消"))
      {
        return;
      }

      // Null or empty person and note fields are sent as empty strings, and the date is today with
      // no time part.
      审核收付款 审核付款 = new 审核收付款
      {
        顾客或供应商ID = 收付款窗口传参.关联单位ID,
        资产分类ID = Now付款方式.资产分类ID,
        付款方式 = Now付款方式.名称,
        使用预付款 = Biz_所有业务.finance_资金管理.is供应商预付款(Now付款方式),
        顾客或供应商 = 收付款窗口传参.单位名称,
        金额 = 付款金额,
        付款人 = string.IsNullOrEmpty(付款人) ? "" : 付款人,
        收款人 = string.IsNullOrEmpty(收款人) ? "" : 收款人,
        备注 = string.IsNullOrEmpty(备注) ? "" : 备注,
        日期 = DateTime.Now.Date
      };
      // The remainder goes into 优惠额 only in discount mode. In debt mode it is left out of the
      // request, and the detail row's discount is 0.
      if (is优惠)
      {
        审核付款.优惠额 = 欠款或优惠金额;
      }
      List<单票付款信息> 付款明细 = new List<单票付款信息>();
      付款明细.Add(new 单票付款信息
      {
        付款额 = 付款金额,
        优惠额 = is优惠 ? 欠款或优惠金额 : 0,
        票ID = 收付款窗口传参.票列表[0].票ID
      });
      审核付款.票付款明细 = 付款明细.ToArray();

      // The request is handed to subscribers of the "AuditPiaoInTuiHuo" message, and then the
      // window closes. Nothing here waits for the posting result.
      MessagingCenter.Send<PayInLibTuiHuoViewModel, 审核收付款>(this, "AuditPiaoInTuiHuo", 审核付款);

      await Service_界面跳转.CloseWindows();
    }
  }
}
