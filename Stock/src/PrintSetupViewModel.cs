/*
 * Backs the print setup screen. InitializeAsync fills the paper-type list, checks Bluetooth
 * through the resolved IDevice, loads the paired printers, and then applies any PrinterConfig
 * saved on global_Set.Instance. Every bound property raises OnPropertyChanged, so the view follows
 * each assignment. Save_Command builds a fresh PrinterConfig from the current property values,
 * stores it globally and closes the window. Saving needs Printer_Now, which InitializeAsync sets
 * only after finding at least one printer.
 */
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class PrintSetupViewModel : ViewModelBase
    {
        #region Command
        /// <summary>
        /// Each read of this property creates a new Command. The lambda reads the view model's
        /// properties when it runs, not when the command is fetched.
        /// </summary>
        public ICommand Save_Command
        {
            get
            {
                return new Command(async obj =>
                 {
                     // Printer_Now stays null when Bluetooth is off or no printer is paired,
                     // because InitializeAsync returns before setting it. In that case saving
                     // stops here with a toast and nothing is stored.
                     if (this.Printer_Now == null)
                     {
                         this.Toast("保存失败,请确认已经连接打印机");
                         return;
                     }
                     PrinterConfig printerConfig = new PrinterConfig();
                     printerConfig.打印机 = this.Printer_Now;
                     printerConfig.纸型 = this.ZhiXing_Now;
                     // Null header or footer text becomes an empty string. This writes through the
                     // bound properties, so the screen updates too, and the stored config never
                     // holds null for these two fields.
                     if (表头 == null) { 表头 = ""; }
                     if (表尾 == null) { 表尾 = ""; }
                     printerConfig.表头 = 表头;
                     printerConfig.表尾 = 表尾;
                     printerConfig.是否显示付款方式 = IsShow_付款方式;
                     printerConfig.是否显示单据备注 = IsShow_单据备注;
                     printerConfig.是否显示顾客名称 = IsShow_顾客名称;
                     printerConfig.是否显示顾客地址 = IsShow_顾客地址;
                     printerConfig.是否显示顾客电话 = IsShow_顾客电话;
                     // The global entry is replaced by the new object rather than edited in place.
                     // Code holding the previous PrinterConfig keeps the old values.
                     global_Set.Instance.printerConfig = printerConfig;
                     this.Toast("保存成功");
                     // The window closes only after the config is stored and the success toast is
                     // shown.
                     await Service_界面跳转.CloseWindows();
                 });
            }
        }
        #endregion
        #region Init


        /// <summary>
        /// 纸型列表
        /// </summary>
        private ObservableCollection<string> _纸型列表;
        public ObservableCollection<string> 纸型列表
        {
            get { return _纸型列表; }
            set
            {
                _纸型列表 = value;
                OnPropertyChanged("纸型列表");
            }
        }
        /// <summary>
        /// 企业名称
        /// </summary>
        private string _企业名称;
        public string 企业名称
        {
            get { return _企业名称; }
            set
            {
                _企业名称 = value;
                OnPropertyChanged("企业名称");
            }
        }
        /// <summary>
        /// 执行纸型
        /// </summary>
        private string _ZhiXing_Now;
        /// <summary>
        /// The selected paper type. InitializeAsync first sets it to 纸型列表[0], then overwrites it
        /// with the saved 纸型 when a saved config is applied.
        /// </summary>
        public string ZhiXing_Now
        {
            get { return _ZhiXing_Now; }
            set
            {
                _ZhiXing_Now = value;
                OnPropertyChanged("ZhiXing_Now");
            }
        }
        /// <summary>
        /// 打印头
        /// </summary>
        private string _表头;
        public string 表头
        {
            get { return _表头; }
            set
            {
                _表头 = value;
                OnPropertyChanged("表头");
            }
        }
        /// <summary>
        /// 打印尾
        /// </summary>
        private string _表尾;
        public string 表尾
        {
            get { return _表尾; }
            set
            {
                _表尾 = value;
                OnPropertyChanged("表尾");
            }
        }
        /// <summary>
        /// 是否显示顾客名称
        /// </summary>
        private bool _IsShow_顾客名称;
        public bool IsShow_顾客名称
        {
            get { return _IsShow_顾客名称; }
            set
            {
                _IsShow_顾客名称 = value;
                OnPropertyChanged("IsShow_顾客名称");
            }
        }
        /// <summary>
        /// 是否显示顾客电话
        /// </summary>
        private bool _IsShow_顾客电话;
        public bool IsShow_顾客电话
        {
            get { return _IsShow_顾客电话; }
            set
            {
                _IsShow_顾客电话 = value;
                OnPropertyChanged("IsShow_顾客电话");
            }
        }
        /// <summary>
        /// 是否显示顾客地址
        /// </summary>
        private bool _IsShow_顾客地址;
        public bool IsShow_顾客地址
        {
            get { return _IsShow_顾客地址; }
            set
            {
                _IsShow_顾客地址 = value;
                OnPropertyChanged("IsShow_顾客地址");
            }
        }
        /// <summary>
        /// 是否显示付款方式
        /// </summary>
        private bool _IsShow_付款方式;
        public bool IsShow_付款方式
        {
            get { return _IsShow_付款方式; }
            set
            {
                _IsShow_付款方式 = value;
                OnPropertyChanged("IsShow_付款方式");
            }
        }
        /// <summary>
        /// 是否显示单据备注
        /// </summary>
        private bool _IsShow_单据备注;
        public bool IsShow_单据备注
        {
            get { return _IsShow_单据备注; }
            set
            {
                _IsShow_单据备注 = value;
                OnPropertyChanged("IsShow_单据备注");
            }
        }
        /// <summary>
        /// 蓝牙打印机列表
        /// </summary>
        private ObservableCollection<PrintSetting> _Printers;

        public ObservableCollection<PrintSetting> Printers
        {
            get { return _Printers; }
            set
            {
                _Printers = value;
                OnPropertyChanged("Printers");
            }
        }
        /// <summary>
        /// 当前打印机
        /// </summary>
        private PrintSetting _Printer_Now;

        public PrintSetting Printer_Now
        {
            get { return _Printer_Now; }
            set
            {
                _Printer_Now = value;
                OnPropertyChanged("Printer_Now");
            }
        }
        /// <summary>
        /// This is async void, so callers cannot await it. Each early return leaves Printers or
        /// Printer_Now unset and skips the saved settings.
        /// </summary>
        public async override void InitializeAsync(object navigationData)
        {
            // The saved config is captured here, but it is applied only after a non-empty printer
            // list has loaded.
            PrinterConfig printerConfig = global_Set.Instance.printerConfig;
            this.企业名称 = global_Set.Instance.seriviceGlobalSet.企业名称;
            // These are the only two paper choices offered. Later, the saved 纸型 is assigned
            // without being checked against this list.
            this.纸型列表 = new ObservableCollection<string>() { "POS机纸宽58MM", "POS机纸宽80MM" };
            this.ZhiXing_Now = this.纸型列表[0];
            Frame.IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
            // b stays false when no IDevice instance is resolved. A missing device therefore takes
            // the same early return as Bluetooth being off, and device is never used after that
            // point.
            bool b = false;
            if (device != null)
            {
                b = device.GetIsOpenBlue();
            }
            if (b == false)
            {
                this.Toast("请打开蓝牙");
                return;
            }
            // The device's printer list is wrapped in an ObservableCollection so the view can bind
            // to it.
            this.Printers = new ObservableCollection<PrintSetting>(device.getPrintSetting());
            if (this.Printers == null || this.Printers.Count == 0)
            {
                this.Toast("请先在手机系统设置中进行蓝牙打印机配对");
                return;
            }
            else if (this.Printers.Count > 0)
            {
                // The first printer is the default. The loop below replaces it only if a saved
                // printer name matches.
                this.Printer_Now = this.Printers[0];
            }
            // Without a saved config, the header, footer and IsShow flags keep their field
            // defaults: null and false.
            if (printerConfig != null)
            {
                this.表头 = printerConfig.表头;
                this.表尾 = printerConfig.表尾;
                this.IsShow_顾客地址 = printerConfig.是否显示顾客地址;
                this.IsShow_付款方式 = printerConfig.是否显示付款方式;
                this.IsShow_单据备注 = printerConfig.是否显示单据备注;
                this.IsShow_顾客名称 = printerConfig.是否显示顾客名称;
                this.IsShow_顾客电话 = printerConfig.是否显示顾客电话;
                this.ZhiXing_Now = printerConfig.纸型;
                // Printers are matched by 打印机名称 only, and break keeps the first match. For
                // example, a saved name "B" with the list [A, B] selects B. With no match,
                // Printers[0] stays selected.
                foreach (var item in this.Printers)
                {
                    if (printerConfig.打印机 != null)
                    {
                        if (printerConfig.打印机.打印机名称 == item.打印机名称)
                        {
                            this.Printer_Now = item;
                            break;
                        }
                    }
                }
            }
            this.Toast("蓝牙界面加载结束:");
        }
        #endregion
    }
}
