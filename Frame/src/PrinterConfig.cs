/*
 * A plain settings object for printing: the chosen printer, the paper type, the header and footer
 * text, and flags for which payment, note and customer fields go on the printout.
 */
namespace Frame
{
    /// <summary>
    /// 打印设置，以 JSON 保存在 global_Set.printerConfig
    /// </summary>
    public class PrinterConfig
    {
        public PrintSetting 打印机 { get; set; }
        public string 纸型 { get; set; }
        public string 表头 { get; set; }
        public string 表尾 { get; set; }
        public bool 是否显示付款方式 { get; set; }
        public bool 是否显示单据备注 { get; set; }
        public bool 是否显示顾客名称 { get; set; }
        public bool 是否显示顾客地址 { get; set; }
        public bool 是否显示顾客电话 { get; set; }
    }
}
