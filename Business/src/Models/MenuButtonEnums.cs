/*
 * Three enums classify a menu button by page, by group, and as navigation menu or business right.
 * Each alias member reuses another member's integer value, so a switch cannot list both names as
 * separate cases.
 */
namespace Business
{
    /// <summary>
    /// 按钮所在的页面。开单页（KaiDanView）按“菜单”取按钮，它就是开单类的按钮。
    /// </summary>
    public enum MenuButtonType
    {
        开单 = 1,
        菜单 = 开单,
        资料 = 2,
        查询 = 3,
        设置 = 4,
        其他 = 5,
    }

    /// <summary>
    /// 按钮所在的分组。开单页的“更多”组就是“其他”类。
    /// </summary>
    public enum MenuButtonType2
    {
        资料 = 1,
        采购 = 2,
        销售 = 3,
        库存 = 4,
        财务 = 5,
        其他 = 6,
        更多 = 其他,
    }

    /// <summary>
    /// 导航菜单的按钮，还是业务权限（没有按钮）。
    /// </summary>
    public enum MenuButton_菜单或业务
    {
        导航菜单 = 1,
        菜单 = 导航菜单,
        业务 = 2,
    }
}
