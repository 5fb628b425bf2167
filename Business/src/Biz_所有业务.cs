/*
 * Holds one shared instance of each business service in public static fields, grouped by area
 * (system, finance, purchasing, stock, queries, sales and master data), plus a DataType helper.
 * Callers reach services through these fields, as Biz_缓存资料 does with doc_商品 when it fetches
 * product images. Static initializers create the fields in the order written, and the first touch
 * of any field builds every instance in the class. A constructor that throws here therefore fails
 * the whole type's initialization.
 */
namespace Business
{
    public class Biz_所有业务
    {
        //Sys ******************************************************************

        public static Biz_操作员 sys_操作员 = new Biz_操作员();
        
        public static Biz_登录验证 sys_登录验证 = new Biz_登录验证();

        /// <summary>
        /// Biz_缓存资料 exposes only static members, so code uses the type itself rather than this
        /// instance.
        /// </summary>
        public static Biz_缓存资料 sys_缓存 = new Biz_缓存资料();

        public static Biz_忙状态 sys_忙状态 = new Biz_忙状态();

        public static Biz_设置 sys_系统设置 = new Biz_设置();

        public static Biz_数据初始化 sys_数据初始化 = new Biz_数据初始化();

        public static Biz_初始化 sys_初始化 = new Biz_初始化();


        //Finance ******************************************************************

        public static Biz_财务_应收应付 finance_应收应付 = new Biz_财务_应收应付();

        public static Biz_财务_预收预付 finance_预收预付 = new Biz_财务_预收预付();

        public static Biz_财务_资金管理 finance_资金管理 = new Biz_财务_资金管理();


        //LibIn ******************************************************************

        public static Biz_采购_编辑 libIn_编辑 = new Biz_采购_编辑();

        public static Biz_采购_查询 libIn_查询 = new Biz_采购_查询();

        public static Biz_采购_订单 libIn_订单 = new Biz_采购_订单();


        //NowLib ******************************************************************

        public static Biz_库存_查询 nowLib_查询 = new Biz_库存_查询();

        public static Biz_库存_盘点 nowLib_盘点 = new Biz_库存_盘点();

        public static Biz_库存_调拨 nowLib_调拨 = new Biz_库存_调拨();

        public static Biz_库存_组装 nowLib_组装 = new Biz_库存_组装();

        public static Biz_库存_报损报溢 nowLib_报损报溢 = new Biz_库存_报损报溢();


        //Query ******************************************************************

        public static Biz_统计_综合查询 query_综合查询 = new Biz_统计_综合查询();


        //LibOut ******************************************************************

        public static Biz_销售_编辑 libOut_编辑 = new Biz_销售_编辑();

        public static Biz_销售_查询 libOut_查询 = new Biz_销售_查询();

        public static Biz_销售_促销 libOut_促销 = new Biz_销售_促销();

        public static Biz_销售_订单 libOut_订单 = new Biz_销售_订单();


        //Stock ******************************************************************

        public static Biz_仓库 doc_仓库 = new Biz_仓库();

        public static Biz_供应商 doc_供应商 = new Biz_供应商();

        public static Biz_顾客 doc_顾客 = new Biz_顾客();

        public static Biz_门店 doc_门店 = new Biz_门店();

        public static Biz_商品 doc_商品 = new Biz_商品();

        public static Biz_小资料 doc_小资料 = new Biz_小资料();

        public static Biz_员工 doc_员工 = new Biz_员工();

        public static DataType util_基本数据 = new DataType();
    }
}
