/*
 * Dialog that lists operators filtered by name and returns the tapped one through SetReturnValue
 * before closing. The list loads on initialization and reloads with the current pinYiMa whenever
 * RefreshOperator_Command runs.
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
    /// 选择操作员 (a dialog): the operators whose name holds pinYiMa; the one tapped is handed back.
    /// </summary>
    public class SelectOperatorViewModel : ViewModelBase
    {
        private ObservableCollection<Operator> _Operators;
        private string _pinYiMa;

        public ICommand RefreshOperator_Command => new Command<object>(obj =>
        {
            // The list is cleared first, so a failed query leaves it empty instead of showing the
            // previous results.
            Operators = new ObservableCollection<Operator>();
            var r = Biz_所有业务.sys_操作员.Query_操作员();
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // An empty pinYiMa keeps every operator; otherwise only operators whose 姓名 contains it
            // are kept.
            Operators = new ObservableCollection<Operator>(r.Result_Data.Where(o => string.IsNullOrEmpty(pinYiMa) || o.姓名.Contains(pinYiMa)));
        });

        public ICommand SelectedOperator_Command => new Command<object>(async obj =>
        {
            // The return value is set before the dialog closes, so it is already in place when the
            // caller resumes.
            SetReturnValue((Operator)obj);
            await Service_界面跳转.CloseDialog();
        });

        public ObservableCollection<Operator> Operators
        {
            get { return _Operators; }
            set { _Operators = value; OnPropertyChanged("Operators"); }
        }

        public string pinYiMa
        {
            get { return _pinYiMa; }
            set { _pinYiMa = value; OnPropertyChanged("pinYiMa"); }
        }

        public override void InitializeAsync(object navigationData)
        {
            RefreshOperator_Command.Execute(null);
        }
    }
}
