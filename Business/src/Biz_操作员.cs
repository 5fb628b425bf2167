using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// The operators of the account set, and the rights checks over the signed-in operator
    /// (Biz_操作员和权限.Instance.nowOperator and its operatorRightList). Each right is the
    /// ServiceRightID of its AllMenuButtonRight entry; ServiceRightID 0 needs no right.
    /// </summary>
    public class Biz_操作员
    {
        #region 登录
        /// <summary>
        /// The account set's operators, for the sign-in list.
        /// </summary>
        public BizResult<IList<Operator>> Query_操作员()
        {
            return myNetwork.request_BizResult<IList<Operator>>("query_Operator", "", new object[] { });
        }

        /// <summary>
        /// Signs an operator in: the server checks the password and answers with the operator's
        /// rights. The caller then sets nowOperator and operatorRightList.
        /// </summary>
        public BizResult<IList<OperatorRight>> Login_操作员(int 操作员ID, string 密码)
        {
            if (操作员ID == 0) { return new BizResult<IList<OperatorRight>>("请选择操作员"); }
            return myNetwork.request_BizResult<IList<OperatorRight>>("login_Operator", "operatorID,password", new object[] { 操作员ID, 密码 ?? "" });
        }
        #endregion

        #region 操作员管理
        /// <summary>
        /// Adds (操作员ID 0) or edits an operator with its rights (ServiceRightIDs); an empty password
        /// leaves an existing operator's password as it was. Answers the operator's ID.
        /// </summary>
        public BizResult<int> Save_操作员(Operator 操作员, string 密码, IList<int> 权限)
        {
            if (操作员 == null) { return new BizResult<int>("操作员为空"); }
            if (string.IsNullOrWhiteSpace(操作员.姓名)) { return new BizResult<int>("请输入操作员姓名"); }
            return myNetwork.request_BizResult<int>("save_Operator", "operatorInfo,password,rights", new object[] { 操作员, 密码 ?? "", 权限 ?? new List<int>() });
        }

        public BizResult<bool> Delete_操作员(int 操作员ID)
        {
            if (操作员ID == 0) { return new BizResult<bool>("请选择操作员"); }
            return myNetwork.request_BizResult<bool>("delete_Operator", "operatorID", new object[] { 操作员ID });
        }

        /// <summary>
        /// The rights the server keeps for an operator, as login_Operator answers them.
        /// </summary>
        public BizResult<IList<OperatorRight>> Query_操作员权限(int 操作员ID)
        {
            if (操作员ID == 0) { return new BizResult<IList<OperatorRight>>("请选择操作员"); }
            return myNetwork.request_BizResult<IList<OperatorRight>>("query_OperatorRight", "operatorID", new object[] { 操作员ID });
        }

        public BizResult<bool> Save_操作员密码(int 操作员ID, string 密码)
        {
            if (操作员ID == 0) { return new BizResult<bool>("请选择操作员"); }
            return myNetwork.request_BizResult<bool>("save_OperatorPassWord", "operatorID,password", new object[] { 操作员ID, 密码 ?? "" });
        }
        #endregion

        #region 权限
        /// <summary>
        /// True when the signed-in operator holds the right; ServiceRightID 0 is open to everyone.
        /// With nobody signed in only the open entries pass.
        /// </summary>
        private bool isHaveRight(int ServiceRightID)
        {
            if (ServiceRightID == 0) return true;
            var qx = Biz_操作员和权限.Instance;
            if (qx.nowOperator == null || qx.operatorRightList == null) return false;
            return qx.operatorRightList.Any(item => item.ServiceRightID == ServiceRightID);
        }

        /// <summary>
        /// The entries of AllMenuButtonRight of this kind that the operator holds.
        /// </summary>
        public IList<MenuButtonRight> Get_操作员已有权限(MenuButton_菜单或业务 类型)
        {
            return Biz_操作员和权限.Instance.AllMenuButtonRight.Where(item => item.MenuButton_菜单或业务 == 类型 && isHaveRight(item.ServiceRightID)).ToList();
        }

        /// <summary>
        /// The buttons of the list that the operator holds, in the list's order.
        /// </summary>
        public IList<MenuButtonRight> Get_操作员权限(IList<MenuButtonRight> list)
        {
            if (list == null) return new List<MenuButtonRight>();
            return list.Where(item => isHaveRight(item.ServiceRightID)).ToList();
        }

        public bool isHaveRight_业务_低于进价销售权() { return isHaveRight(261); }
        public bool isHaveRight_业务_全仓库查询权() { return isHaveRight(321); }
        public bool isHaveRight_业务_单据反审核权() { return isHaveRight(325); }
        public bool isHaveRight_业务_单据审核权() { return isHaveRight(333); }
        public bool isHaveRight_业务_日期修改权() { return isHaveRight(235); }
        public bool isHaveRight_业务_财务记录作废权() { return isHaveRight(292); }
        public bool isHaveRight_业务_进价利润查看权() { return isHaveRight(304); }

        public bool isHaveRight_菜单_商品资料() { return isHaveRight(267); }
        public bool isHaveRight_菜单_顾客() { return isHaveRight(262); }
        public bool isHaveRight_菜单_供应商() { return isHaveRight(259); }
        public bool isHaveRight_菜单_仓库资料() { return isHaveRight(273); }
        public bool isHaveRight_菜单_银行设置() { return isHaveRight(275); }
        public bool isHaveRight_菜单_经营分类() { return isHaveRight(276); }
        public bool isHaveRight_菜单_顾客类型() { return isHaveRight(271); }
        public bool isHaveRight_菜单_员工资料() { return isHaveRight(278); }
        public bool isHaveRight_菜单_销售出库() { return isHaveRight(242); }
        public bool isHaveRight_菜单_采购入库查询() { return isHaveRight(252); }
        public bool isHaveRight_菜单_销售出库查询() { return isHaveRight(254); }
        public bool isHaveRight_菜单_销售订单查询() { return isHaveRight(332); }
        public bool isHaveRight_菜单_库存查询() { return isHaveRight(283); }
        public bool isHaveRight_菜单_进销存统计() { return isHaveRight(303); }
        //日销售统计、月销售统计
        public bool isHaveRight_菜单_销售曲线图() { return isHaveRight(215); }
        public bool isHaveRight_菜单_操作员维护() { return isHaveRight(6); }
        public bool isHaveRight_菜单_系统设置() { return isHaveRight(5); }
        public bool isHaveRight_菜单_修改密码() { return isHaveRight(220); }
        //首页的库存预警列出库存数量，随库存查询权
        public bool isHaveRight_菜单_预警提醒() { return isHaveRight(283); }
        //小资料（区域、品牌、单位）的编辑：权限表中没有此项，同 ServiceRightID 0，不需权限
        public bool isHaveRight_菜单_基本资料() { return isHaveRight(0); }
        //序列号流通查询：权限表中没有此项，同 ServiceRightID 0，不需权限
        public bool isHaveRight_菜单_序列号管理() { return isHaveRight(0); }
        #endregion
    }
}
