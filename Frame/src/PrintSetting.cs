/*
 * Holds one printer, known only by the name in 打印机名称.
 */
namespace Frame
{
    /// <summary>
    /// 已配对的打印机（IDevice.getPrintSetting）
    /// </summary>
    public class PrintSetting
    {
        public string 打印机名称 { get; set; }
    }
}
