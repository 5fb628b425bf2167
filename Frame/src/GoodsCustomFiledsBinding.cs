/*
 * Supplies display names for four custom goods fields from global_Set.Instance.goodsFileds,
 * reading the list again on each get. Property N returns entry N-1 when the list is not null and
 * has at least N entries, and otherwise returns its own name as a literal. With two entries, 自定义1
 * and 自定义2 come from the list, while 自定义3 returns "自定义3".
 */
namespace Frame
{
    public class GoodsCustomFiledsBinding
    {
        /// <summary>
        /// 自定义1
        /// </summary>
        public static string 自定义1
        {
            get
            {
                string fieldName = "自定义1";
                // The null and Count checks guard the index below, so a short or null list falls
                // back instead of throwing. An entry that is itself null is returned as null.
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 1)
                {
                    fieldName = global_Set.Instance.goodsFileds[0];
                }
                return fieldName;
            }
        }

        /// <summary>
        /// 自定义2
        /// </summary>
        public static string 自定义2
        {
            get
            {
                string fieldName = "自定义2";
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 2)
                {
                    fieldName = global_Set.Instance.goodsFileds[1];
                }
                return fieldName;
            }
        }

        /// <summary>
        /// 自定义3
        /// </summary>

        public static string 自定义3
        {
            get
            {
                string fieldName = "自定义3";
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 3)
                {
                    // Index 2 is the third entry; each property reads its own number minus one.
                    fieldName = global_Set.Instance.goodsFileds[2];
                }
                return fieldName;
            }
        }


        /// <summary>
        /// 自定义4
        /// </summary>
        public static string 自定义4
        {
            get
            {
                string fieldName = "自定义4";
                if (global_Set.Instance.goodsFileds != null && global_Set.Instance.goodsFileds.Count >= 4)
                {
                    fieldName = global_Set.Instance.goodsFileds[3];
                }
                return fieldName;
            }
        }
    }
}
