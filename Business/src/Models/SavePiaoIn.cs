/*
 * Plain payload classes for saving 入库票 and their 帐 lines. Unlike the bindable models, they use
 * auto-properties and raise no change notifications. SaveLossOverflowPiao adds nothing to
 * SavePiaoIn, and SaveZhangIn adds only 序列号 to SaveLossOverflowZhang.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 保存入库票（采购、采购退货、报损、报溢）
    /// </summary>
    public class SavePiaoIn
    {
        public int 入库票ID { get; set; }

        public int 供应商ID { get; set; }

        /// <summary>
        /// A free string; nothing here checks it against a fixed set of values.
        /// </summary>
        public string 入库方式 { get; set; }

        public int 仓库ID { get; set; }

        public DateTime 日期 { get; set; }

        public string 单据号 { get; set; }

        public string 操作员 { get; set; }

        public string 采购员 { get; set; }

        /// <summary>
        /// 品种数 and 入库金额 are not derived from any 帐 lines here. The caller must set them to match
        /// the lines being saved.
        /// </summary>
        public int 品种数 { get; set; }

        public decimal 入库金额 { get; set; }
    }

    /// <summary>
    /// 保存报损报溢票（同入库票）
    /// </summary>
    public class SaveLossOverflowPiao : SavePiaoIn { }

    /// <summary>
    /// 保存入库帐（采购的帐和报损报溢的帐一样）
    /// </summary>
    public class SaveZhangIn : SaveLossOverflowZhang
    {
        /// <summary>
        /// 序列号，多个用“,”分开
        /// </summary>
        public string 序列号 { get; set; }
    }
}
