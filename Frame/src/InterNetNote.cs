/*
 * A plain record of three settable properties, filled either by the three-argument constructor or
 * by the parameterless one followed by the setters.
 */
using System;

namespace Frame
{
    /// <summary>
    /// 网络调用次数记录
    /// </summary>
    public class InterNetNote
    {
        /// <summary>
        /// 是否重复调用同一功能
        /// </summary>
        public bool Is重复 { get; set; }

        /// <summary>
        /// 调用的详细
        /// </summary>
        public string str调用详细 { get; set; }

        /// <summary>
        /// 调用时间
        /// </summary>
        public DateTime date调用时间 { get; set; }




        /// <summary>
        /// The parameters share the property names, so this. is needed to assign the properties
        /// rather than the parameters.
        /// </summary>
        public InterNetNote(bool Is重复, string str调用详细, DateTime date调用时间)
        {
            this.Is重复 = Is重复;
            this.str调用详细 = str调用详细;
            this.date调用时间 = date调用时间;
        }


        /// <summary>
        /// Leaves Is重复 false, str调用详细 null and date调用时间 at DateTime.MinValue.
        /// </summary>
        public InterNetNote()
        {

        }
    }
}
