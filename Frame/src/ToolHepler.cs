/*
 * Assorted static helpers: adding many items to an observable collection, fetching platform
 * services, checking a layout for visible children, building a letter code from Chinese text, and
 * converting an object to int.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Frame
{
    public static class ToolHepler
    {
        /// <summary>
        /// Adds items one at a time, so CollectionChanged fires once per item.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }

        /// <summary>
        /// 平台实现的接口（IDevice 等）；没有注册时为 null。
        /// </summary>
        public static T Get_接口对应的实例<T>() where T : class
        {
            return DependencyService.Get<T>();
        }

        /// <summary>
        /// Hidden children do not count, so an empty layout gives false.
        /// </summary>
        public static bool is有可见子控件(StackLayout layout)
        {
            return layout.Children.Any(c => c.IsVisible);
        }

        /// <summary>
        /// GB2312 一级汉字各拼音首字母的起始区位码（I、U、V 没有汉字，与后一个字母同值）。
        /// </summary>
        static readonly int[] 首字母起点 = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481 };

        /// <summary>
        /// 拼音码：汉字取拼音首字母（GB2312 一级汉字），字母数字转大写保留，其余字符略去。
        /// </summary>
        static readonly Encoding gb2312 = GetGB2312();

        static Encoding GetGB2312()
        {
            // Code-page encodings such as GB2312 are not available through GetEncoding until this
            // provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding("GB2312");
        }

        public static string Get_拼音码(this string text)
        {
            StringBuilder code = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 128)
                {
                    if (char.IsLetterOrDigit(c))
                        code.Append(char.ToUpperInvariant(c));
                    continue;
                }
                // Characters that do not encode to exactly two bytes add nothing.
                byte[] bytes = gb2312.GetBytes(c.ToString());
                if (bytes.Length != 2)
                    continue;
                int area = bytes[0] * 256 + bytes[1];
                // The scan runs from Z down to A and takes the first start not above area: an area
                // of 45300 is below 45761 but not below 45253, so i is 1 and B is appended. An
                // area below 45217 matches nothing. Where two letters share a start, the higher
                // letter is met first, so the lower one is never chosen.
                for (int i = 25; i >= 0; i--)
                {
                    if (area >= 首字母起点[i])
                    {
                        if (area < 55290)
                            code.Append((char)('A' + i));
                        break;
                    }
                }
            }
            return code.ToString();
        }

        /// <summary>
        /// 从obj转换int类型（见 Business.DataType）。
        /// </summary>
        public static int int_from_obj(this object obj)
        {
            return new Business.DataType().int_from_obj(obj);
        }
    }
}
