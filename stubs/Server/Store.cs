// Stands in for the back-end server's database: one account set, in memory. A fresh store holds
// what a new account set holds (see Store()).
using System;
using System.Collections.Generic;
using System.Linq;
using Business;
using Frame;

namespace Server
{
    public class Store
    {
        public const string 管理员密码 = "admin";

        /// <summary>本机编码 (device id) → 本机号 (terminal number).</summary>
        public readonly Dictionary<string, int> 本机号 = new Dictionary<string, int>();
        public readonly List<Operator> 操作员 = new List<Operator>();
        public readonly Dictionary<int, string> 操作员密码 = new Dictionary<int, string>();
        public readonly Dictionary<int, List<int>> 操作员权限 = new Dictionary<int, List<int>>();

        public readonly List<Save_Goods> 商品 = new List<Save_Goods>();
        /// <summary>商品ID → (图片ID, Base64); a new picture gets a new 图片ID so phones fetch it again.</summary>
        public readonly Dictionary<int, (int 图片ID, string 图片)> 商品图片 = new Dictionary<int, (int, string)>();
        public int 图片ID;
        public readonly List<GoodsTypeQuery> 商品分类 = new List<GoodsTypeQuery>();
        public readonly List<SmallItems> 小资料 = new List<SmallItems>();

        public readonly List<Customer> 顾客 = new List<Customer>();
        public readonly List<CustomerType> 顾客类型 = new List<CustomerType>();
        public readonly List<CustomerTree> 顾客分类 = new List<CustomerTree>();

        public readonly List<SupplierChoose> 供应商 = new List<SupplierChoose>();

        public readonly List<Lib> 仓库 = new List<Lib>();
        /// <summary>盘点单ID → the warehouses already counted in it (filled by the stocktaking endpoints).</summary>
        public readonly Dictionary<int, List<int>> 盘点单已盘仓库 = new Dictionary<int, List<int>>();

        public readonly List<Employee> 员工 = new List<Employee>();

        public readonly List<FinanceZiChan> 资产分类 = new List<FinanceZiChan>();

        // warehouses, fund accounts, employees, income/expense categories (the master-data part)
        public readonly List<JingYingFenLei> 经营分类 = new List<JingYingFenLei>();

        /// <summary>(type group, type value, id) → the terminal (本机号) holding the busy mark.</summary>
        public readonly Dictionary<(string 组, int 类型, int ID), int> 忙状态 = new Dictionary<(string, int, int), int>();

        /// <summary>The account set's settings (what global_Set.seriviceGlobalSet holds on the phone).</summary>
        public Global_Set 系统设置;

        /// <summary>The stored sales slips (filled by the sales endpoints).</summary>
        public readonly List<PiaoOut> 销售票 = new List<PiaoOut>();
        // sales out and returns (Sales.cs): the slips' lines; the customers' points
        public readonly List<销售帐> 销售帐 = new List<销售帐>();
        public readonly List<积分记录> 积分 = new List<积分记录>();

        // the ledger (Ledger.cs): stock records, money flows, what customers and suppliers owe
        public readonly List<库存记录> 库存 = new List<库存记录>();
        public readonly List<资金流水> 资金流水 = new List<资金流水>();
        public readonly List<往来帐> 往来 = new List<往来帐>();

        // sales orders (the orders part): the headers, and each order's lines by 订单票ID
        public readonly List<PiaoOutOrder> 销售订单 = new List<PiaoOutOrder>();
        public readonly Dictionary<int, List<SaveZhangOutOrder>> 销售订单帐 = new Dictionary<int, List<SaveZhangOutOrder>>();

        // stocktaking, loss and overflow slips (the stocktaking part): stocktake sheets (Stocktaking.cs),
        // loss and overflow slips (LossOverflow.cs)
        public readonly List<盘点> 盘点单 = new List<盘点>();
        public readonly List<报损报溢单> 报损报溢单 = new List<报损报溢单>();

        // purchase in and returns (Purchase.cs)
        public readonly List<采购票> 采购票 = new List<采购票>();

        // loyalty points (Points.cs): the redemption rules; the points themselves are 积分 (Sales.cs)
        public readonly List<JiFenDuiXian_Query> 积分兑现设置 = new List<JiFenDuiXian_Query>();

        public Store()
        {
            操作员.Add(new Operator { 操作员ID = 1, 姓名 = "管理员", 性别 = "", 备注 = "", 头像图片 = "", 是否停用 = "否" });
            操作员密码[1] = 管理员密码;
            // The administrator holds every right the app checks.
            操作员权限[1] = new Biz_操作员和权限().AllMenuButtonRight.Select(m => m.ServiceRightID).Where(id => id != 0).Distinct().ToList();

            仓库.Add(new Lib { 仓库ID = 1, 仓库名称 = "默认仓库", 备注 = "", 已停用 = 0 });
            资产分类.Add(new FinanceZiChan { 资产分类ID = 1, 名称 = "现金", 金额 = 0, 备注 = "", 停用 = 0 });
            商品分类.Add(new GoodsTypeQuery("默认分类", "001") { 分类ID = 1, 上级ID = 0, 序号 = 1 });
            顾客类型.Add(new CustomerType { 顾客类型ID = 1, 类型名称 = "普通顾客", 折扣 = 100, 备注 = "" });
            顾客分类.Add(new CustomerTree { 分类编号 = "001", 名称 = "默认分类", 上级分类名称 = "", 序号 = 1 });
            顾客.Add(new Customer
            {
                顾客ID = 1, 顾客名称 = "默认顾客", 拼音码 = "mrgk", 顾客类型ID = 1, 分类编号 = "001", 开户日期 = DateTime.Today,
                生日 = DateTime.Today, 是否允许欠款 = 0, 默认资产分类ID = 1, 是否默认顾客 = 1,
            });
            供应商.Add(new SupplierChoose
            {
                供应商ID = 1, 名称 = "默认供应商", 默认供应商 = 1, 默认资产分类ID = 1, 默认付款方式 = "现金", 最近采购日期 = DateTime.Today,
            });
            系统设置 = new Global_Set
            {
                售价方案 = "折扣计算", 单品折扣与会员折扣 = "单商品折扣优先", 成本核算方式 = "移动加权平均法",
                积分小数位数 = 0, 消费多少元获得1积分 = 1, 积分折现金 = 100, 企业名称 = "",
            };
        }

        public static int 新ID<T>(IEnumerable<T> rows, Func<T, int> id) => rows.Select(id).DefaultIfEmpty(0).Max() + 1;
    }
}
