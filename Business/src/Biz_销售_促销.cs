namespace Business
{
    /// <summary>
    /// Created by Biz_所有业务; nothing calls a member of it yet.
    /// </summary>
    public class Biz_销售_促销
    {
    }
}
