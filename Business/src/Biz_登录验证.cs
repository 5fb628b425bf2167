using Frame;

namespace Business
{
    /// <summary>
    /// Points the app at the server and the card (account) it works for, and asks the server for
    /// the card check.
    /// </summary>
    public class Biz_登录验证
    {
        /// <summary>
        /// Sets the server address and what myNetwork sends with every request: card number,
        /// device id, and, when given, the account set's database name and the card password.
        /// </summary>
        public void init_安卓服务器(string 服务器地址, string 卡号, string 硬件号, string 数据库名 = "", string 密码 = "")
        {
            global_Set.Instance.ServiceUrl = 服务器地址;
            myNetwork.卡号 = 卡号 ?? "";
            myNetwork.设备ID = 硬件号 ?? "";
            myNetwork.数据库名 = 数据库名 ?? "";
            myNetwork.密码 = 密码 ?? "";
        }

        /// <summary>
        /// 卡号验证：the server checks the card (paid and in date) and returns the account set.
        /// </summary>
        public BizResult<AccountCache> get_帐套缓存(string 卡号, string 密码, string 数据库名, string 版本号, string 硬件号)
        {
            if (string.IsNullOrEmpty(卡号)) { return new BizResult<AccountCache>("卡号为空"); }
            if (string.IsNullOrEmpty(密码)) { return new BizResult<AccountCache>("密码为空"); }
            return myNetwork.request_BizResult<AccountCache>("get_AccountCache",
                "card,pass,dbName,version,hardwareNumber",
                new object[] { 卡号, 密码, 数据库名, 版本号, 硬件号 });
        }

        /// <summary>
        /// 本机号：this device's terminal number in the account set (global_Set.benJiHao), given by
        /// the server on the device's first sign-in.
        /// </summary>
        public BizResult<int> get_本机号(string 本机编码)
        {
            if (string.IsNullOrEmpty(本机编码)) { return new BizResult<int>("本机编码为空"); }
            return myNetwork.request_BizResult<int>("get_BenJiHao", "deviceCode", new object[] { 本机编码 });
        }
    }
}
