using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// Money accounts (cash, bank, ...), the ways to pay and be paid, and the cash-book entries.
    /// The pseudo methods 全额欠款, 预付款 and 预收款 come in the payment method lists beside the real
    /// accounts and are told apart by name.
    /// </summary>
    public class Biz_财务_资金管理
    {
        #region 查询
        /// <summary>
        /// Ways to pay a supplier for the given business (支出, 退货, 预付款); 关联单位ID is the
        /// supplier, 0 for none.
        /// </summary>
        public BizResult<IList<FinanceZiChan>> Query_付款方式(FuKuanType 付款类型, int 关联单位ID)
        {
            return myNetwork.request_BizResult<IList<FinanceZiChan>>("query_FuKuanFangShi", "type,danWeiID", new object[] { 付款类型.ToString(), 关联单位ID });
        }
        /// <summary>
        /// Ways to take money from a customer; 关联单位ID is the customer, 0 for none.
        /// </summary>
        public BizResult<IList<FinanceZiChan>> Query_收款方式(ShouKuanType 收款类型, int 关联单位ID)
        {
            return myNetwork.request_BizResult<IList<FinanceZiChan>>("query_ShouKuanFangShi", "type,danWeiID", new object[] { 收款类型.ToString(), 关联单位ID });
        }
        public BizResult<ZiJinGaiShu> Query_资金概述()
        {
            return myNetwork.request_BizResult<ZiJinGaiShu>("query_ZiJinGaiShu", "", new object[] { });
        }
        public BizResult<ZiJinMingXi> Query_资金明细()
        {
            return myNetwork.request_BizResult<ZiJinMingXi>("query_ZiJinMingXi", "", new object[] { });
        }
        /// <summary>
        /// Cash-book entries between the two dates; 资产分类ID 0 means every account, 是否作废 picks
        /// voided or valid entries.
        /// </summary>
        public BizResult<IList<ZiJinLiuShui>> Query_资金流水(DateTime 开始日期, DateTime 结束日期, int 资产分类ID, int 页号, int 页长, bool 是否作废)
        {
            if (开始日期 == DateTime.MinValue) { return new BizResult<IList<ZiJinLiuShui>>("开始日期为空"); }
            if (结束日期 == DateTime.MinValue) { return new BizResult<IList<ZiJinLiuShui>>("结束日期为空"); }
            return myNetwork.request_BizResult<IList<ZiJinLiuShui>>("query_ZiJinLiuShui",
                "startTime,endTime,ziChanID,pn,ps,isZuoFei",
                new object[] { 开始日期, 结束日期, 资产分类ID, 页号, 页长, 是否作废 });
        }
        /// <summary>
        /// Every money account (stopped ones too), 金额 being its balance.
        /// </summary>
        public BizResult<IList<FinanceZiChan>> Query_资产分类()
        {
            return myNetwork.request_BizResult<IList<FinanceZiChan>>("query_FinanceZiChan", "", new object[] { });
        }
        /// <summary>
        /// 资产分类ID 0 adds an account, otherwise renames it, changes its note or stops it.
        /// </summary>
        public BizResult<bool> Save_资产分类(FinanceZiChan 资产分类)
        {
            if (资产分类 == null) { return new BizResult<bool>("账户为空"); }
            if (string.IsNullOrEmpty(资产分类.名称)) { return new BizResult<bool>("名称为空"); }
            return myNetwork.request_BizResult<bool>("save_FinanceZiChan", "ziChan", new object[] { 资产分类 });
        }
        public BizResult<bool> Delete_资产分类(int 资产分类ID)
        {
            if (资产分类ID == 0) { return new BizResult<bool>("资产分类ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_FinanceZiChan", "ziChanID", new object[] { 资产分类ID });
        }
        /// <summary>
        /// The income (收入) or expense (支出) categories.
        /// </summary>
        public BizResult<IList<JingYingFenLei>> Query_经营分类(JingYingFenLeiType 类型)
        {
            return myNetwork.request_BizResult<IList<JingYingFenLei>>("query_JingYingFenLei", "type", new object[] { 类型.ToString() });
        }
        /// <summary>
        /// 经营分类ID 0 adds a category, otherwise updates it.
        /// </summary>
        public BizResult<bool> Save_经营分类(JingYingFenLei 经营分类)
        {
            if (经营分类 == null) { return new BizResult<bool>("经营分类为空"); }
            if (string.IsNullOrEmpty(经营分类.名称)) { return new BizResult<bool>("名称为空"); }
            return myNetwork.request_BizResult<bool>("save_JingYingFenLei", "jingYingFenLei", new object[] { 经营分类 });
        }
        public BizResult<bool> Delete_经营分类(int 经营分类ID)
        {
            if (经营分类ID == 0) { return new BizResult<bool>("经营分类ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_JingYingFenLei", "jingYingFenLeiID", new object[] { 经营分类ID });
        }
        //流水作废
        public BizResult<bool> Cancel_流水作废(int 费用记录ID)
        {
            if (费用记录ID == 0) { return new BizResult<bool>("费用记录ID错误"); }
            return myNetwork.request_BizResult<bool>("cancel_ZiJinLiuShui", "feiYongID", new object[] { 费用记录ID });
        }
        /// <summary>
        /// 记收入或记支出：经营分类下的一笔收入记入账户，或一笔支出从账户付出（经营分类定收支）。
        /// </summary>
        public BizResult<bool> Save_收入支出(int 经营分类ID, int 资产分类ID, decimal 金额, DateTime 日期, string 经办人, string 备注)
        {
            if (经营分类ID == 0) { return new BizResult<bool>("经营分类ID错误"); }
            if (资产分类ID == 0) { return new BizResult<bool>("请选择账户"); }
            if (金额 == 0) { return new BizResult<bool>("金额不能为零"); }
            return myNetwork.request_BizResult<bool>("save_ShouRuZhiChu", "jingYingFenLeiID,ziChanID,jinE,date,jingBanRen,beiZhu",
                new object[] { 经营分类ID, 资产分类ID, 金额, 日期, 经办人, 备注 });
        }
        /// <summary>
        /// 记流转：金额从一个账户转到另一个账户。
        /// </summary>
        public BizResult<bool> Save_资金流转(int 转出资产分类ID, int 转入资产分类ID, decimal 金额, DateTime 日期, string 经办人, string 备注)
        {
            if (转出资产分类ID == 0 || 转入资产分类ID == 0) { return new BizResult<bool>("请选择账户"); }
            if (转出资产分类ID == 转入资产分类ID) { return new BizResult<bool>("转出和转入账户不能相同"); }
            if (金额 <= 0) { return new BizResult<bool>("金额必须大于零"); }
            return myNetwork.request_BizResult<bool>("save_ZiJinLiuZhuan", "fromZiChanID,toZiChanID,jinE,date,jingBanRen,beiZhu",
                new object[] { 转出资产分类ID, 转入资产分类ID, 金额, 日期, 经办人, 备注 });
        }
        #endregion

        #region 本地数据处理
        /// <summary>
        /// The account with this ID in the list, or null.
        /// </summary>
        public FinanceZiChan get_资产分类_By_资产分类ID(IList<FinanceZiChan> list, int 资产分类ID)
        {
            if (list == null || list.Count == 0) return null;
            return list.Where(item => item.资产分类ID == 资产分类ID).FirstOrDefault();
        }
        public FinanceZiChan GetFinanceZiChan(IList<FinanceZiChan> list, int 资产分类ID)
        {
            return get_资产分类_By_资产分类ID(list, 资产分类ID);
        }
        //是否全额欠款（不付款，全部记欠款）
        public bool is全额欠款(FinanceZiChan 付款方式)
        {
            return 付款方式 != null && 付款方式.名称 == "全额欠款";
        }
        //是否使用供应商预付款付款
        public bool is供应商预付款(FinanceZiChan 付款方式)
        {
            return 付款方式 != null && 付款方式.名称 == "预付款";
        }
        //是否使用顾客预收款收款
        public bool is顾客预收款(FinanceZiChan 付款方式)
        {
            return 付款方式 != null && 付款方式.名称 == "预收款";
        }
        #endregion
    }
}
