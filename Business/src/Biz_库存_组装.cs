/*
 * Declares an empty class with no members or behaviour.
 */
namespace Business
{
    public class Biz_库存_组装
    {
    }
}
