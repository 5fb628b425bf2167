namespace Frame
{
    /// <summary>
    /// 所有 ContentView 页面内容 执行的方法
    /// </summary>
    public interface IContentView_Funcation
    {
        // 加载初始化 ( 可选参数 页面 传递过来的值)
        void View_InitializeAsync(object navigationData);
    }
}
