using System;

namespace Frame
{
    /// <summary>
    /// 硬件访问：拨号，图片存取的参数。
    /// </summary>
    public static class Service_硬件访问
    {
        /// <summary>
        /// 拨打电话。IDevice has no dialing member, so no dialer is reached: the number is printed.
        /// </summary>
        public static void PlacePhoneCall(string number)
        {
            Console.WriteLine("[phone] " + number);
        }

        /// <summary>
        /// 要保存或读取的图片（IDevice.Save_图片 / Get_图片路径）
        /// </summary>
        public class SavePicture
        {
            public int 图片ID { get; set; }
            /// <summary>
            /// 图片所属对象的ID，例如商品ID
            /// </summary>
            public int 关联ID { get; set; }
            public int 图片长度 { get; set; }
            public SavePictureCategory 图片分类 { get; set; }
            public string imageBase64 { get; set; }
        }

        public enum SavePictureCategory
        {
            商品
        }
    }
}
