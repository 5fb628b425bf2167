namespace Business
{
    /// <summary>
    /// One entry in a grouped list; IsShow starts true, so entries are visible unless turned off.
    /// </summary>
    public class ListViewItem
    {
        /// <summary>
        /// 组名的名称
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow { get; set; } = true;
    }
}
