using Frame;
using System.Text;

namespace Business.公共
{
    /// <summary>
    /// Lays out a sales receipt as plain text for the receipt printer: 表头, the lines added in
    /// order, 表尾. The width comes from 纸型 (58mm paper: 32 columns, 80mm: 48); a Chinese
    /// character takes two columns. The caller sends Print()'s text on through IDevice.GetBlueList.
    /// </summary>
    public class PrintUtil
    {
        private readonly PrinterConfig config;

        private readonly int 行宽;

        private readonly StringBuilder 内容 = new StringBuilder();

        /// <summary>
        /// Whether the last line added was a goods line, so the goods table gets its header and
        /// its closing rule exactly once around the goods lines.
        /// </summary>
        private bool is商品行;

        public PrintUtil(PrinterConfig config)
        {
            this.config = config;
            行宽 = config != null && config.纸型 != null && config.纸型.Contains("80") ? 48 : 32;
        }

        /// <summary>
        /// One "名称：值" line.
        /// </summary>
        public void addItem(string 名称, string 值)
        {
            结束商品();
            内容.Append(折行(名称 + "：" + 值));
        }

        /// <summary>
        /// Two "名称：值" pairs on one line, each in half the width; an empty second pair leaves the
        /// first alone on its line.
        /// </summary>
        public void addItem(string 名称1, string 值1, string 名称2, string 值2)
        {
            结束商品();
            string 左 = 名称1 + "：" + 值1;
            if (string.IsNullOrEmpty(名称2) && string.IsNullOrEmpty(值2))
            {
                内容.Append(折行(左));
                return;
            }
            string 右 = 名称2 + "：" + 值2;
            if (宽度(左) < 行宽 / 2 && 宽度(右) <= 行宽 - 行宽 / 2)
            {
                内容.Append(补齐(左, 行宽 / 2) + 右 + "\n");
            }
            else
            {
                内容.Append(折行(左)).Append(折行(右));
            }
        }

        /// <summary>
        /// A goods line: the name and barcode, then price, quantity with unit, and amount.
        /// </summary>
        public void addItem(string 品名, decimal 卖价, decimal 数量, string 单位, string 条码)
        {
            int 列宽 = 行宽 / 3;
            if (!is商品行)
            {
                内容.Append(new string('-', 行宽) + "\n");
                内容.Append(补齐("单价", 列宽) + 补齐("数量", 列宽) + 左补齐("金额", 行宽 - 2 * 列宽) + "\n");
                is商品行 = true;
            }
            内容.Append(折行(品名 + " " + 条码));
            内容.Append(补齐(卖价.ToString("0.##"), 列宽) + 补齐(数量.ToString("0.##") + 单位, 列宽)
                + 左补齐((卖价 * 数量).ToString("0.##"), 行宽 - 2 * 列宽) + "\n");
        }

        /// <summary>
        /// The whole receipt text.
        /// </summary>
        public string Print()
        {
            结束商品();
            var 票 = new StringBuilder();
            if (config != null && !string.IsNullOrEmpty(config.表头))
            {
                票.Append(居中(config.表头));
            }
            票.Append(new string('=', 行宽) + "\n");
            票.Append(内容);
            票.Append(new string('=', 行宽) + "\n");
            if (config != null && !string.IsNullOrEmpty(config.表尾))
            {
                票.Append(居中(config.表尾));
            }
            票.Append("\n\n\n");
            return 票.ToString();
        }

        private void 结束商品()
        {
            if (is商品行)
            {
                内容.Append(new string('-', 行宽) + "\n");
                is商品行 = false;
            }
        }

        private static int 宽度(char c)
        {
            return c > 0x7F ? 2 : 1;
        }

        private static int 宽度(string s)
        {
            int w = 0;
            foreach (char c in s ?? "") w += 宽度(c);
            return w;
        }

        private static string 补齐(string s, int 宽)
        {
            s = s ?? "";
            return s + new string(' ', System.Math.Max(0, 宽 - 宽度(s)));
        }

        private static string 左补齐(string s, int 宽)
        {
            s = s ?? "";
            return new string(' ', System.Math.Max(0, 宽 - 宽度(s))) + s;
        }

        /// <summary>
        /// Breaks the text into lines of at most 行宽 columns, without splitting a character.
        /// </summary>
        private string 折行(string s)
        {
            var sb = new StringBuilder();
            int w = 0;
            foreach (char c in s ?? "")
            {
                if (c == '\n' || w + 宽度(c) > 行宽)
                {
                    sb.Append('\n');
                    w = 0;
                    if (c == '\n') continue;
                }
                sb.Append(c);
                w += 宽度(c);
            }
            return sb.Append('\n').ToString();
        }

        private string 居中(string s)
        {
            var sb = new StringBuilder();
            foreach (string 行 in 折行(s).TrimEnd('\n').Split('\n'))
            {
                sb.Append(new string(' ', (行宽 - 宽度(行)) / 2) + 行 + "\n");
            }
            return sb.ToString();
        }
    }
}
