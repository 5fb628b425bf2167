/*
 * Holds the data a bar chart needs: a title, one bar color and a list of labelled values. Every
 * property setter raises a property-change notification through ViewModelBase.
 */
using SkiaSharp;
using System.Collections.ObjectModel;

namespace Frame
{
    /// <summary>
    /// 绘制柱子类所需要的所有数据
    /// </summary>
    public class Data_Shape : ViewModelBase
    {
        /// <summary>
        /// 基本限制Data列表和颜色
        /// </summary>
        private string _myTitle;
        /// <summary>
        /// RGBA，16进制表达法，如 #00FFFFFF
        /// </summary>
        private SKColor _shapColor;
        /// <summary>
        /// 线条集合
        /// </summary>
        private ObservableCollection<Shap_Column> _Shaps;

        public string MyTitle
        {
            get { return _myTitle; }
            set
            {
                _myTitle = value;
                // The notification uses the property name as a string literal, so renaming the
                // property means changing this string too.
                OnPropertyChanged("MyTitle");
            }
        }

        /// <summary>
        /// 柱子的颜色
        /// </summary>
        public SKColor ShapColor
        {
            // Every bar in the chart is stroked with this single color.
            get { return _shapColor; }
            set
            {
                _shapColor = value;
                OnPropertyChanged("ShapColor");
            }
        }
        /// <summary>
        /// 线条集合
        /// </summary>
        public ObservableCollection<Shap_Column> Shaps
        {
            // ChartBarView sizes its cells by this collection's count and takes the Y range from
            // its values, so it must not be null when the chart draws.
            get { return _Shaps; }
            set
            {
                _Shaps = value;
                OnPropertyChanged("Shaps");
            }
        }


    }

    /// <summary>
    /// 柱子，可能为正数，可能为
    /// </summary>
    public class Shap_Column : ViewModelBase
    {
        /// <summary>
        /// 刻度名称
        /// </summary>
        private string _ScaleValue_x;
        /// <summary>
        /// 值
        /// </summary>
        private float _Value;


        /// <summary>
        /// 刻度名称
        /// </summary>
        public string ScaleValue_x
        {
            get { return _ScaleValue_x; }
            set
            {
                _ScaleValue_x = value;
                OnPropertyChanged("ScaleValue_x");
            }
        }

        /// <summary>
        /// 值
        /// </summary>
        public float Value
        {
            // The sign decides whether the bar and its label go above or below the X axis, and
            // zero counts as positive.
            get { return _Value; }
            set
            {
                _Value = value;
                OnPropertyChanged("Value");
            }
        }
    }



}
