/*
 * Bindable row models for a customer's last price, 积分 settings and changes, and serial-number
 * movements. Every property setter stores the value in its backing field and then calls
 * OnPropertyChanged with the property's own name, so bound views refresh. That happens on every
 * assignment, even when the new value equals the old one. Nothing here computes, validates or
 * links values; each row holds exactly what its filler assigned.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 顾客上次购买这个商品的价格
    /// </summary>
    public class HistoryPrice : BindableObject
    {
        /// <summary>
        /// An unset decimal stays 0, so a 0 here cannot be told apart from a price that was never
        /// filled in.
        /// </summary>
        private decimal _购买价格;
        public decimal 购买价格 { get { return _购买价格; } set { _购买价格 = value; OnPropertyChanged(nameof(购买价格)); } }

        /// <summary>
        /// An unset DateTime stays DateTime.MinValue, which DateTimeToBoolConverter turns into
        /// false ("no date").
        /// </summary>
        private DateTime _购买时间;
        public DateTime 购买时间 { get { return _购买时间; } set { _购买时间 = value; OnPropertyChanged(nameof(购买时间)); } }
    }

    /// <summary>
    /// 积分兑现设置
    /// </summary>
    public class JiFenDuiXian_Query : BindableObject
    {
        /// <summary>
        /// Stays 0 until assigned.
        /// </summary>
        private int _设置ID;
        public int 设置ID { get { return _设置ID; } set { _设置ID = value; OnPropertyChanged(nameof(设置ID)); } }

        private string _兑现商品;
        public string 兑现商品 { get { return _兑现商品; } set { _兑现商品 = value; OnPropertyChanged(nameof(兑现商品)); } }

        /// <summary>
        /// No sign or range check is made, so a negative value is stored as given.
        /// </summary>
        private decimal _消耗积分;
        public decimal 消耗积分 { get { return _消耗积分; } set { _消耗积分 = value; OnPropertyChanged(nameof(消耗积分)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }
    }

    /// <summary>
    /// 顾客积分的一次变化
    /// </summary>
    public class JiFenBianHua_Query : BindableObject
    {
        private DateTime _日期;
        public DateTime 日期 { get { return _日期; } set { _日期 = value; OnPropertyChanged(nameof(日期)); } }

        /// <summary>
        /// 积分调整, 积分兑现 and 积分余额 are stored independently. 积分余额 is never recalculated from the other
        /// two here, so it must arrive already consistent.
        /// </summary>
        private decimal _积分调整;
        public decimal 积分调整 { get { return _积分调整; } set { _积分调整 = value; OnPropertyChanged(nameof(积分调整)); } }

        private decimal _积分兑现;
        public decimal 积分兑现 { get { return _积分兑现; } set { _积分兑现 = value; OnPropertyChanged(nameof(积分兑现)); } }

        private decimal _积分余额;
        public decimal 积分余额 { get { return _积分余额; } set { _积分余额 = value; OnPropertyChanged(nameof(积分余额)); } }

        /// <summary>
        /// Can be null when a change involves no 兑现商品.
        /// </summary>
        private string _兑现商品;
        public string 兑现商品 { get { return _兑现商品; } set { _兑现商品 = value; OnPropertyChanged(nameof(兑现商品)); } }

        private string _操作员;
        public string 操作员 { get { return _操作员; } set { _操作员 = value; OnPropertyChanged(nameof(操作员)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }
    }

    /// <summary>
    /// 序列号流通记录
    /// </summary>
    public class SerialLiuTong : BindableObject
    {
        private DateTime _日期;
        public DateTime 日期 { get { return _日期; } set { _日期 = value; OnPropertyChanged(nameof(日期)); } }

        private string _票号;
        public string 票号 { get { return _票号; } set { _票号 = value; OnPropertyChanged(nameof(票号)); } }

        private string _原因;
        public string 原因 { get { return _原因; } set { _原因 = value; OnPropertyChanged(nameof(原因)); } }

        /// <summary>
        /// A single text field holds either party, and no other field records which kind it is.
        /// </summary>
        private string _供应商或顾客;
        public string 供应商或顾客 { get { return _供应商或顾客; } set { _供应商或顾客 = value; OnPropertyChanged(nameof(供应商或顾客)); } }

        private string _品名;
        public string 品名 { get { return _品名; } set { _品名 = value; OnPropertyChanged(nameof(品名)); } }

        private string _规格;
        public string 规格 { get { return _规格; } set { _规格 = value; OnPropertyChanged(nameof(规格)); } }

        private string _品牌;
        public string 品牌 { get { return _品牌; } set { _品牌 = value; OnPropertyChanged(nameof(品牌)); } }

        /// <summary>
        /// Only the price is held; no quantity or total is kept for this movement.
        /// </summary>
        private decimal _卖价;
        public decimal 卖价 { get { return _卖价; } set { _卖价 = value; OnPropertyChanged(nameof(卖价)); } }

        private string _操作员;
        public string 操作员 { get { return _操作员; } set { _操作员 = value; OnPropertyChanged(nameof(操作员)); } }
    }
}
