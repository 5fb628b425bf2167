/*
 * Declares shared string constants used as keys. Code that receives only the string sees the
 * value, not the constant's name, so two constants with equal values cannot be told apart. Most
 * values equal their constant's name, with the exceptions noted below.
 */
namespace Frame
{
    /// <summary>
    /// Const values are copied into each caller at compile time, so changing one requires
    /// rebuilding every assembly that uses it.
    /// </summary>
    public class MessageKeys
    {
        /// <summary>
        /// Similar names such as RefreshGoodsTypeList and RefreshGoodsType are different strings,
        /// so code keyed to one is not reached by the other.
        /// </summary>
        public const string RefreshGoodsTypeList = "RefreshGoodsTypeList";

        public const string RefreshGoodsType = "RefreshGoodsType";

        public const string RefreshOperatorActivity = "RefreshOperatorActivity";

        /// <summary>
        /// Distinct from SaveZhangIn further down, even though one name contains the other.
        /// </summary>
        public const string SaveZhangInToChooseGoods = "SaveZhangInToChooseGoods";

        public const string SaveZhangOutToChooseGoods = "SaveZhangOutToChooseGoods";

        public const string SelectSupplier = "SelectSupplier";

        public const string SelectOperator = "SelectOperator";

        public const string RefreshSmallItem = "RefreshSmallItem";

        public const string RefreshSupplierList = "RefreshSupplierList";

        public const string RefreshOperatorList = "RefreshOperatorList";

        public const string Save_IncomeOrPay = "Save_IncomeOrPay";

        public const string RefreshZiJinGuanLi = "RefreshZiJinGuanLi";

        public const string RefreshBank = "RefreshBank";

        public const string RefreshSupplier = "RefreshSupplier";

        public const string RefreshJiFenGuanLi = "RefreshJiFenGuanLi";

        public const string SelectCustomer = "SelectCustomer";

        public const string SelectLib = "SelectLib";

        public const string AddGoodsToCar = "AddGoodsToCar";


        public const string SelectGoods = "SelectGoods";

        public const string SelectGoodsClassInEdit = "SelectGoodsClassInEdit";

        public const string SelectCustomerClass = "SelectCustomerClass";

        public const string SelectGoodsClassInManage = "SelectGoodsClassInManage";

        /// <summary>
        /// SaveZhangIn, SaveZhangLoss, SaveZhangLossAndSplillover and SaveZhangSpillover are four
        /// separate keys; Splillover is spelled that way in both the name and the value.
        /// </summary>
        public const string SaveZhangIn = "SaveZhangIn";

        public const string SaveZhangLoss = "SaveZhangLoss";

        public const string SaveZhangLossAndSplillover = "SaveZhangLossAndSplillover";

        public const string SaveZhangSpillover = "SaveZhangSpillover";

        public const string SaveSmallItem = "SaveSmallItem";

        public const string DeleteSmallItem = "DeleteSmallItem";

        public const string DeleteZhangIn = "DeleteZhangIn";

        public const string DeleteZhangLoss = "DeleteZhangLoss";

        public const string DeleteZhangSpillover = "DeleteZhangSpillover";

        public const string AuditPiaoIn = "AuditPiaoIn";

        public const string RefreshCustomerType = "RefreshCustomerType";

        public const string RefreshSetJiFen = "RefreshSetJiFen";

        public const string RefreshLibs = "RefreshLibs";

        /// <summary>
        /// The Old and New variants are separate keys and are matched independently.
        /// </summary>
        public const string RefreshPiaoInOld = "RefreshPiaoInOld";

        public const string RefreshPiaoInTuiHuoOld = "RefreshPiaoInTuiHuoOld";

        public const string RefreshPiaoInNew = "RefreshPiaoInNew";

        public const string RefreshPiaoInTuiHuoNew = "RefreshPiaoInTuiHuoNew";

        public const string RefreshEmployee = "RefreshEmployee";

        public const string BackButtonPressed = "BackButtonPressed";

        public const string NavigationPagePopped = "NavigationPagePopped";

        public const string SelectDgvColumn = "SelectDgvColumn";

        /// <summary>
        /// The value is "EditZhangOut", not the constant's name, so code matching the literal text
        /// "SaveZhangOut" does not meet this key.
        /// </summary>
        public const string SaveZhangOut = "EditZhangOut";

        public const string SaveZhangOutOrder = "SaveZhangOutOrder";

        public const string DeleteZhangOut = "DeleteZhangOut";

        public const string AuditPiaoOut = "AuditPiaoOut";

        public const string AuditPiaoInTuiHuo = "AuditPiaoInTuiHuo";

        public const string AuditPiaoOutTuiHuo = "AuditPiaoOutTuiHuo";

        public const string RefreshPiaoOutOld = "RefreshPiaoOutOld";

        public const string RefreshMainFromPiaoOut = "RefreshMainFromPiaoOut";

        public const string RefreshMainFromPiaoOutTuiHuo = "RefreshMainFromPiaoOutTuiHuo";

        public const string RefreshPiaoOutNew = "RefreshPiaoOutNew";

        public const string RefreshLossOld = "RefreshLossOld";

        public const string RefreshLossNew = "RefreshLossNew";

        public const string RefreshSpilloverOld = "RefreshSpilloverOld";

        public const string RefreshSpilloverNew = "RefreshSpilloverNew";

        public const string ConfirmYouHui = "ConfirmYouHui";

        public const string SaveGoodsUnit = "SaveGoodsUnit";

        public const string DeleteGoodsUnit = "DeleteGoodsUnit";

        public const string RefreshGoods = "RefreshGoods";

        public const string RefreshShouYeData = "RefreshShouYeData";

        public const string SaveGoods = "SaveGoods";

        /// <summary>
        /// The name and value are both spelled Rrefrsh. Refer to the constant rather than retyping
        /// the text, so both sides agree.
        /// </summary>
        public const string RrefrshZhiChu = "RrefrshZhiChu";

        public const string RrefrshShouRu = "RrefrshShouRu";

        public const string GuKeYuShouShenHe = "GuKeYuShouShenHe";

        public const string SupplierYuShouShenHe = "SupplierYuShouShenHe";

        /// <summary>
        /// Holds the same string as SupplierYuShouShenHe, so the two constants are interchangeable.
        /// A receiver cannot tell which name the sender used.
        /// </summary>
        public const string SupplierYuFuShenHe = "SupplierYuShouShenHe";

        public const string RefreshCustomer = "RefreshCustomer";

        public const string UpdataBarCharMonth = "UpdataBarCharMonth";

        public const string UpdataBarCharDay = "UpdataBarCharDay";

        public const string SwitchCard = "SwitchCard";

        public const string CreatePanDianType = "CreatePanDianType";

        public const string ChoosePanDianLib = "ChoosePanDianLib";

        public const string RefreshPanDian = "RefreshPanDian";

        /// <summary>
        /// String comparison is case-sensitive by default, so "initevent" would be a different key
        /// from this one.
        /// </summary>
        public const string InitEvent = "InitEvent";
    }
}
