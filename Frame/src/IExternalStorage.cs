namespace Frame
{
    /// <summary>
    /// Supplies the base directory path for files on external storage.
    /// </summary>
    public interface IExternalStorage
    {
        /// <summary>
        /// 获取系统 存储卡 路径
        /// </summary>
        /// <returns></returns>
        string GetDirectoryPath();
    }
}
