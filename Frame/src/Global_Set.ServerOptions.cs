/*
 * Holds option values in private fields behind public properties of a BindableObject. Each setter
 * stores the new value and then raises OnPropertyChanged with the property's own name, so bound
 * views read it again. Nothing here persists or validates the values, and they stay at false, 0 or
 * null until assigned.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// OnPropertyChanged comes from BindableObject and raises PropertyChanged for bindings and
    /// other listeners.
    /// </summary>
    public class Global_Set :BindableObject
    {
        /// <summary>
        /// Backing fields. Each is read and written only by the property with the same name minus
        /// the leading underscore.
        /// </summary>
        private bool _is启用商品有效期;
        private int _消费多少元获得1积分;
        private int _积分小数位数;
        private int _积分折现金;
        private string _售价方案;
        private string _单品折扣与会员折扣;
        private bool _is允许销售选择价格;
        private bool _is特价商品计算会员积分;
        private int _售完X天删除库存;
        private int _售完X天不退货;
        private string _成本核算方式;
        private bool _is启用库存区分供应商;
        private bool _is连锁模式;
        private bool _is允许销售产生负库存;
        private bool _is启用顾客积分自定义;
        private string _企业名称;

        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name exactly. If it
        /// differs, bindings to this property receive no updates.
        /// </summary>
        public bool is启用商品有效期
        {
            get
            {
                return _is启用商品有效期;
            }
            set
            {
                // The event fires on every assignment, even when the new value equals the old one.
                _is启用商品有效期 = value;
                this.OnPropertyChanged("is启用商品有效期");
            }
        }

        /// <summary>
        /// Accepts any int, including zero and negatives, since no range is checked here.
        /// </summary>
        public int 消费多少元获得1积分
        {
            get
            {
                return _消费多少元获得1积分;
            }
            set
            {
                _消费多少元获得1积分 = value;
                this.OnPropertyChanged("消费多少元获得1积分");
            }
        }

        public int 积分小数位数
        {
            get
            {
                return _积分小数位数;
            }
            set
            {
                _积分小数位数 = value;
                this.OnPropertyChanged("积分小数位数");
            }
        }

        public int 积分折现金
        {
            get
            {
                return _积分折现金;
            }
            set
            {
                _积分折现金 = value;
                this.OnPropertyChanged("积分折现金");
            }
        }

        /// <summary>
        /// String options are null until first assigned, and null may be assigned again later.
        /// </summary>
        public string 售价方案
        {
            get
            {
                return _售价方案;
            }
            set
            {
                _售价方案 = value;
                this.OnPropertyChanged("售价方案");
            }
        }

        public string 单品折扣与会员折扣
        {
            get
            {
                return _单品折扣与会员折扣;
            }
            set
            {
                _单品折扣与会员折扣 = value;
                this.OnPropertyChanged("单品折扣与会员折扣");
            }
        }

        public bool is允许销售选择价格
        {
            get
            {
                return _is允许销售选择价格;
            }
            set
            {
                _is允许销售选择价格 = value;
                this.OnPropertyChanged("is允许销售选择价格");
            }
        }

        public bool is特价商品计算会员积分
        {
            get
            {
                return _is特价商品计算会员积分;
            }
            set
            {
                _is特价商品计算会员积分 = value;
                this.OnPropertyChanged("is特价商品计算会员积分");
            }
        }

        /// <summary>
        /// Like the other int options, the assigned count is stored as given, with no bounds or
        /// conversion.
        /// </summary>
        public int 售完X天删除库存
        {
            get
            {
                return _售完X天删除库存;
            }
            set
            {
                _售完X天删除库存 = value;
                this.OnPropertyChanged("售完X天删除库存");
            }
        }

        public int 售完X天不退货
        {
            get
            {
                return _售完X天不退货;
            }
            set
            {
                _售完X天不退货 = value;
                this.OnPropertyChanged("售完X天不退货");
            }
        }

        public string 成本核算方式
        {
            get
            {
                return _成本核算方式;
            }
            set
            {
                _成本核算方式 = value;
                this.OnPropertyChanged("成本核算方式");
            }
        }

        /// <summary>
        /// Bool options share one pattern: store, then notify under the property's exact name.
        /// </summary>
        public bool is启用库存区分供应商
        {
            get
            {
                return _is启用库存区分供应商;
            }
            set
            {
                _is启用库存区分供应商 = value;
                this.OnPropertyChanged("is启用库存区分供应商");
            }
        }

        public bool is连锁模式 
        {
            get
            {
                return _is连锁模式;
            }
            set
            {
                _is连锁模式 = value;
                this.OnPropertyChanged("is连锁模式");
            }
        }

        public bool is允许销售产生负库存
        {
            get
            {
                return _is允许销售产生负库存;
            }
            set
            {
                _is允许销售产生负库存 = value;
                this.OnPropertyChanged("is允许销售产生负库存");
            }
        }

        public bool is启用顾客积分自定义
        {
            get
            {
                return _is启用顾客积分自定义;
            }
            set
            {
                _is启用顾客积分自定义 = value;
                this.OnPropertyChanged("is启用顾客积分自定义");
            }
        }

       

        /// <summary>
        /// To add an option, copy this pattern: a private field, plus a property whose setter
        /// assigns the field before notifying, so listeners read the new value.
        /// </summary>
        public string 企业名称
        {
            get
            {
                return _企业名称;
            }
            set
            {
                _企业名称 = value;
                this.OnPropertyChanged("企业名称");
            }
        }
    }
}
