using System.Threading.Tasks;

namespace Frame
{
    /// <summary>
    /// 主题 接口
    /// </summary>
    public interface IEnvironment
    {
        /// <summary>
        /// 执行 操作系统 主题 回调
        /// </summary>
        /// <returns>操作系统 主题</returns>
        Theme GetOperatingSystemTheme();
        /// <summary>
        /// Awaitable form of GetOperatingSystemTheme that returns the same Theme.
        /// </summary>
        Task<Theme> GetOperatingSystemThemeAsync();
    }
}
