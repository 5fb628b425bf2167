/*
 * Draws a bar chart with SkiaSharp from a Data_Shape bound to the view. Setting DataShape stores
 * the data, shows its title, creates the shared DrawInfo and invalidates the canvas. Each paint
 * then fits a 5:3 drawing area into the surface, measures the text height and places the X axis
 * from the value range. It then draws one bar per column, with its scale name and value. DrawInfo
 * holds all the layout numbers between these steps, so within a paint its methods must run in that
 * order.
 */
using System;
using System.Linq;

using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    /// <summary>
    /// 柱状图
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChartBarView : ContentView
    {
        #region 属性
        /// <summary>
        /// 数据对象
        /// </summary>
        public static readonly BindableProperty DataShapeProperty = BindableProperty.Create("DataShape", typeof(Data_Shape), typeof(ChartBarView), default(Data_Shape), BindingMode.OneWay, null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ChartBarView)bindable).InvalidateLayout();
            // Any exception while taking the new data is passed to Service_对话框.Toast rather than
            // propagated.
            try
            {
                if (newValue != null)
                {
                    ChartBarView d = bindable as ChartBarView;
                    if (d != null)
                    {
                        Data_Shape shape = newValue as Data_Shape;
                        if (shape != null)
                        {
                            // The data has to be stored before the surface is invalidated, because
                            // the paint handler does nothing while no data is held.
                            d.do_初始化数据(shape);
                            if (d.canvasView != null)
                            {
                                d.canvasView.InvalidateSurface();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Service_对话框.Toast("数据异常:" + ex);
            }
        });

        /// <summary>
        /// 数据对象
        /// </summary>
        public Data_Shape DataShape
        {
            get { return (Data_Shape)GetValue(DataShapeProperty); }
            set { SetValue(DataShapeProperty, value); }
        }


        #endregion


        #region 绘图信息
        /// <summary>
        /// 绘图信息
        /// </summary>
        private DrawInfo _drawInfo;
        /// <summary>
        /// Holds the layout state, which is recomputed on every paint; positions are in canvas
        /// pixels, with Y growing downward.
        /// </summary>
        public class DrawInfo
        {
            public float _柱子宽度比例 = 0.7f;
            /// <summary>
            /// 设计图长宽比 1.6666666
            /// </summary>
            private float _设计长宽比 = 5f / 3f;
            /// <summary>
            /// 绘图区域的宽度
            /// </summary>
            public float _绘图区域Width = 0;
            /// <summary>
            /// 绘图区域的高度
            /// </summary>
            public float _绘图区域Height = 0;
            /// <summary>
            /// X轴的高度
            /// </summary>
            public float _X轴_Height = 0;

            /// <summary>
            /// 单个格子 宽度 = 绘图区域Width /  柱子
            /// </summary>
            public float _格子Width = 0;
            /// <summary>
            /// 柱子的宽度
            /// </summary>
            public float _柱子Width = 0;
            /// <summary>
            /// 最大Y所对应的值
            /// </summary>
            public float _maxValue = 0;
            /// <summary>
            /// 最小Y所对应的值
            /// </summary>
            public float _minValue = 0;
            /// <summary>
            /// 文字的宽度
            /// </summary>
            public float _textHeight = 0;
            /// <summary>
            /// 柱子离顶部，离底部的空白区域，最小值皆为文字高度，单位-像素
            /// </summary>
            public float _柱子高度留白 = 0;
            /// <summary>
            /// 文字柱子之间的空白，可以任意值
            /// </summary>
            public float _文字和柱子间隙 = 5;
            /// <summary>
            /// 依据view的大小，计算绘图区域需要的宽与高
            /// </summary>
            public void do_计算绘图区域_宽和高(int nowWidth, int nowHeight)
            {
                // Fits the largest 5:3 area into the surface: 1000×400 (ratio 2.5) gives
                // 666.7×400, while 500×600 (ratio 0.83) gives 500×300. At a ratio of exactly 5:3
                // neither branch runs and the previous size is kept.
                var 现在长宽比 = Convert.ToDouble(nowWidth) / Convert.ToDouble(nowHeight);

                if (现在长宽比 > _设计长宽比)
                {//按当前高度缩放
                    this._绘图区域Height = nowHeight;
                    this._绘图区域Width = nowHeight * _设计长宽比;
                }
                if (现在长宽比 < _设计长宽比)
                {//按当前宽度缩放
                    this._绘图区域Width = nowWidth;
                    this._绘图区域Height = nowWidth / _设计长宽比;
                }
            }
            /// <summary>
            /// 初始化文字高度之外，再其他需要计算的参数
            /// </summary>
            public void do_初始化_文字高度_柱子高度留白(SKPaint paint)
            {
                paint.Typeface = SKFontManager.Default.MatchCharacter("Courier New", "一".ToCharArray()[0]);
                // The advance width of a CJK character plus the text gap stands in for the line
                // height, and the blank kept above and below the bars is 1.2 times that.
                this._textHeight = paint.MeasureText("一") + _文字和柱子间隙;
                this._柱子高度留白 = _textHeight * 1.2f;
            }
            /// <summary>
            /// 计算X轴高度，柱子宽度
            /// </summary>
            public bool do_计算_X轴位置_柱子宽度(Data_Shape datas)
            {
                // An empty list leaves the earlier layout numbers as they were.
                if (datas.Shaps.Count < 1)
                {
                    return false;
                }
                // Five columns on a 500 px wide area give 100 px cells and 70 px bars.
                this._格子Width = this._绘图区域Width / datas.Shaps.Count;
                this._柱子Width = this._格子Width * _柱子宽度比例;
                this._maxValue = datas.Shaps.Max(r => r.Value);
                this._minValue = datas.Shaps.Min(r => r.Value);
                // Clamping puts zero inside the range, so the axis always lies within the area.
                // With values 3 and 8 the range becomes 0..8 and the axis lands on the bottom
                // margin.
                if (this._minValue > 0)
                {
                    _minValue = 0;
                }
                if (this._maxValue < 0)
                {
                    _maxValue = 0;
                }
                // After clamping, equal bounds mean every value is zero.
                if (_maxValue == _minValue)
                {//不考虑实际上可能全部为负的柱图，只有1个的，靠天大的体贴
                    this._X轴_Height = this._绘图区域Height / 2;
                }
                else
                {
                    // The axis sits below the top margin by the share of the inner height taken by
                    // the positive part. Height 300, margin 30, max 10 and min -5 give 30 + 10 ×
                    // 240 / 15 = 190.
                    this._X轴_Height = this._柱子高度留白 + this._maxValue
                            * (this._绘图区域Height - this._柱子高度留白 - this._柱子高度留白) / (this._maxValue - this._minValue);
                }
                return true;
            }

        }
        #endregion


        /// <summary>
        /// 初始化数据
        /// </summary>
        private void do_初始化数据(Data_Shape datas)
        {
            this._shapeInfos = datas;
            if (datas != null)
            {
                this.lb_Title.Text = datas.MyTitle;
                // DrawInfo is created once and kept across later data changes.
                if (_drawInfo == null)
                {
                    this._drawInfo = new DrawInfo();
                }
            }
        }

        /// <summary>
        /// 持有的数据信息
        /// </summary>
        private Data_Shape _shapeInfos;

        public ChartBarView()
        {
            InitializeComponent();
        }




        #region 绘图


        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            // This also keeps _drawInfo from being used before any data has created it.
            if (this._shapeInfos == null)
            {
                return;
            }


            SKCanvas canvas = args.Surface.Canvas;
            canvas.Clear();

            //计算长宽比
            this._drawInfo.do_计算绘图区域_宽和高(args.Info.Width, args.Info.Height);


            //画文字的画笔
            SKPaint textPaint = new SKPaint
            {//文本 
                Color = SKColors.Black,
                TextSize = 24,
                TextAlign = SKTextAlign.Left,
                FakeBoldText = false
            };
            //画X轴的画笔
            SKPaint thickLinePaint2 = new SKPaint
            {
                Style = SKPaintStyle.Fill,//填充
                Color = SKColors.Black,
                StrokeWidth = 2
            };

            //初始化文本高度
            this._drawInfo.do_初始化_文字高度_柱子高度留白(textPaint);
            //计算X轴，柱子宽度
            this._drawInfo.do_计算_X轴位置_柱子宽度(_shapeInfos);

            //对象颜色画笔
            SKPaint thickLinePaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,//边线
                Color = _shapeInfos.ShapColor,
                StrokeWidth = this._drawInfo._柱子Width
            };

            //绘X轴
            canvas.DrawLine(0, _drawInfo._X轴_Height, this._drawInfo._绘图区域Width, this._drawInfo._X轴_Height, thickLinePaint2);

            //绘制柱子 和 刻度，间距
            for (int i = 0; i < _shapeInfos.Shaps.Count; i++)
            {
                Shap_Column column = _shapeInfos.Shaps[i];
                this.do_绘制柱子_刻度_数值(canvas, thickLinePaint, textPaint, column, i);
            }


        }

        /// <summary>
        /// 绘制柱子 刻度  数值
        /// </summary>
        private void do_绘制柱子_刻度_数值(SKCanvas canvas, SKPaint thickLinePaint, SKPaint textPaint, Shap_Column shape, int index)
        {
            //柱子的高度
            var 数值范围 = this._drawInfo._maxValue - this._drawInfo._minValue;
            // Bar length is the value's share of the inner height, taken as an absolute size. With
            // the numbers above, 10 gives 160 px and -5 gives 80 px.
            var myHeight = 数值范围 == 0 ? 0 : ((this._drawInfo._绘图区域Height - this._drawInfo._柱子高度留白 * 2) * (shape.Value / 数值范围));
            myHeight = Math.Abs(myHeight);
            //当前为第几个
            var X = this._drawInfo._格子Width / 2 + index * this._drawInfo._格子Width;
            // Positive bars rise from the axis to a smaller Y (190 − 160 = 30, the top margin),
            // and negative ones drop below it (190 + 80 = 270).
            var Y = shape.Value >= 0 ? this._drawInfo._X轴_Height - myHeight : this._drawInfo._X轴_Height + myHeight;
            // Each bar is a single line whose stroke width equals the bar width, centered on the
            // middle of its cell.
            canvas.DrawLine(X, this._drawInfo._X轴_Height, X, Y, thickLinePaint);

            // Scale names sit one text height below the axis, measured to the text baseline.
            var valueNameHeight = this._drawInfo._X轴_Height + this._drawInfo._textHeight;
            this.do_绘制文字(shape.ScaleValue_x, canvas, X, valueNameHeight, textPaint);

            var valueHeight = shape.Value >= 0 ? this._drawInfo._X轴_Height - myHeight - this._drawInfo._文字和柱子间隙 : this._drawInfo._X轴_Height + myHeight + this._drawInfo._textHeight;
            // Example with axis 190 and text height 29: a negative bar 10 px long would put its
            // value at 229. That is above the name's lower limit of 248, so the value moves to
            // 185, above the axis.
            if (shape.Value < 0 && valueHeight < valueNameHeight + this._drawInfo._textHeight)
            {//值处于X轴下方，并其长度小于文字深度+刻度文字高度，则置于X轴上方，防止下面难以放下
                valueHeight = this._drawInfo._X轴_Height - this._drawInfo._文字和柱子间隙;
            }
            // Values show at most one decimal.
            this.do_绘制文字(shape.Value.ToString("0.#"), canvas, X, valueHeight, textPaint);
        }
        /// <summary>
        /// 绘制文字
        /// </summary>
        private void do_绘制文字(string msg, SKCanvas canvas, float x, float y, SKPaint paint)
        {
            //以字作为 居中单位
            SKFontManager skFontManager = SKFontManager.Default;
            float textLenght = 0;
            //测出总长度,用来瘦身居中的
            for (int i = 0; i < msg.Length; i++)
            {
                string temp = msg.Substring(i, 1);
                // The typeface is matched per character so that CJK and Latin glyphs each get a
                // font that has them. The width summed here must use the same fonts as the drawing
                // loop below.
                paint.Typeface = skFontManager.MatchCharacter("Courier New", temp.ToCharArray()[0]);
                textLenght += paint.MeasureText(temp);
            }
            //全部汉子则需要X-字体长度 一半
            x -= textLenght / 2;
            // Starting half the total width to the left centers the text on the given x, and y is
            // the baseline.
            for (int i = 0; i < msg.Length; i++)
            {
                string temp = msg.Substring(i, 1);
                paint.Typeface = skFontManager.MatchCharacter("Courier New", temp.ToCharArray()[0]);
                canvas.DrawText(temp, x, y, paint);
                // Advancing by each character's own width keeps mixed-font text contiguous.
                x += paint.MeasureText(temp);
            }
        }



        #endregion


    }
}
