/*
 * Resolves a local file path for a product picture. It reads a device-side copy first; otherwise
 * it downloads the image as Base64 through the product service, saves it and returns the saved
 * path. It also keeps static Lib and CustomerType lists for shared use.
 */
using Frame;
using static Frame.Service_硬件访问;
using System.Collections.Generic;

namespace Business
{
    public class Biz_缓存资料
    {
        /// <summary>
        /// Null until some caller assigns it; nothing here fills it.
        /// </summary>
        public static IList<Lib> libList { get; set; }

        public static IList< CustomerType> customerTypeList { get; set; }

        /// <summary>
        /// 获取对应商品图片的Url
        /// 先读本地
        /// 再网络取 保存至本地
        /// </summary>
        /// <param name="商品ID"></param>
        /// <param name="图片ID"></param>
        /// <param name="图片长度"></param>
        /// <param name="isYuLan"></param>
        /// <returns></returns>
        public static string Get_商品图片保存路径(int 商品ID, int 图片ID, int 图片长度,bool isYuLan = true)
        {
            //当ID不为空 且没有对应图片时返回暂无图片
            if (商品ID!=0)
            {
                // For example, (5, 0, 100) returns the placeholder image name, while (0, 3, 100)
                // skips this check and returns an empty string below.
                if (图片ID == 0 || 图片长度 == 0)
                {
                    return "zanwutupian.png";
                }
            }
            if (商品ID == 0 || 图片ID == 0 || 图片长度 == 0)
            {
                return "";
            }

            // If no IDevice implementation is found or storage is not allowed, the method falls
            // through to the empty string at the end.
            var device = ToolHepler.Get_接口对应的实例<IDevice>();
            if (device != null && device.is允许存储())
            {
                var save_Picture = new SavePicture();
                save_Picture.关联ID = 商品ID;
                save_Picture.图片ID = 图片ID;
                save_Picture.图片长度 = 图片长度;
                save_Picture.图片分类 = SavePictureCategory.商品;

                //先从本地取
                var url = device.Get_图片路径(save_Picture);
                // When isYuLan is false, a local copy is ignored and the image is fetched again
                // and saved.
                if (!string.IsNullOrEmpty(url) && isYuLan)
                {
                    return url;
                }

                var r2 = Biz_所有业务.doc_商品.Query_商品图片(商品ID, isYuLan);
                if (!string.IsNullOrEmpty(r2.Result_Data))
                {
                    //保存 返回路径
                    save_Picture.imageBase64 = r2.Result_Data;
                    url = device.Save_图片(save_Picture);
                    return url;
                }
            }

             return "";
        }
    }
}
