/*
 * Only defines the nested enum Type, whose single member is 任务.
 */
namespace Frame
{
    /// <summary>
    /// 任务（RoundIconButtonRef.Type）
    /// </summary>
    public class TaskBase
    {
        public enum Type
        {
            任务
        }
    }
}
