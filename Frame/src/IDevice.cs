using System.Collections.Generic;
using System.Threading.Tasks;
namespace Frame
{
   /// <summary>
   /// Each platform implements this contract. GetBlueList both prints printText with the given
   /// config and returns the result as a string, so it is not just a device listing. Pair
   /// ShortDiaLog with DissDiaLog so the loading dialog is taken down. Check is允许存储 before Save_图片,
   /// and GrantedCamera before using the camera.
   /// </summary>
   public interface IDevice
    {
        /// <summary>
        /// 获得codeID
        /// </summary>
        /// <returns></returns>
        Task<string> GetIdentifierAsync();

        /// <summary>
        /// 获取打印结果
        /// </summary>
        /// <param name="config">打印机设置</param>
        /// <param name="PrintText">打印内容</param>
        Task<string> GetBlueList(PrinterConfig config, string printText);

        /// <summary>
        /// 检查蓝牙是否开启
        /// </summary>
        /// <returns></returns>
        bool GetIsOpenBlue();

        /// <summary>
        /// 获取应用自身的打印机设置
        /// </summary>
        List<PrintSetting> getPrintSetting();

        /// <summary>
        /// 关闭程序
        /// </summary>
        void CloseApp();

        /// <summary>
        /// 压缩图片
        /// </summary>
        /// <param name="ImageSourceByte"></param>
        /// <returns></returns>
        byte[] CompressImage(byte[] ImageSourceByte);

        /// <summary>
        /// 有没有权限访问外部设备
        /// </summary>
        /// <returns></returns>
        bool is允许存储();

        /// <summary>
        /// 保存图片到外部目录
        /// </summary>
        /// <param name="pic"></param>
        /// <returns></returns>
        string Save_图片(Service_硬件访问.SavePicture pic);

        /// <summary>
        /// 获取图片文件路径
        /// </summary>
        /// <param name="pic"></param>
        /// <returns></returns>
        string Get_图片路径(Service_硬件访问.SavePicture pic);

        /// <summary>
        /// 长弹框提示
        /// </summary>
        /// <param name="message"></param>
        void LongAlert(string message);

        /// <summary>
        /// 短弹框提示
        /// </summary>
        /// <param name="message"></param>
        void ShortAlert(string message);

        /// <summary>
        /// 短loding 窗口提示
        /// </summary>
        /// <param name="message"></param>
        void ShortDiaLog(string message);

        /// <summary>
        /// 取消 loding
        /// </summary>
        void DissDiaLog();

        /// <summary>
        /// 隐藏系统软键盘
        /// </summary>
        void HideSoftInputFromWindow();

        /// <summary>
        /// 有访问 相机 的权利吗
        /// </summary>
        /// <returns></returns>
        bool GrantedCamera();
    }
}
