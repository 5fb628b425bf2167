namespace Business
{
    /// <summary>
    /// 帐套缓存（卡号验证的结果）
    /// </summary>
    public class AccountCache { }
}
