/*
 * Measuring and arranging share one pass, Arrange: OnMeasure runs it without placing children, and
 * LayoutChildren runs it again and places them. Changing Orientation or either spacing invalidates
 * the layout, so both passes rerun. In vertical mode children run downward with RowSpacing between
 * them, and wrapped lines step right by ColumnSpacing.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// Flow layout: visible children go one after another in the Orientation direction, each at its
    /// requested size, and wrap to a new line when the next one would pass the edge. Margins are
    /// left out of the line width (DgvColumnSetBehavior sizes its labels for two a line).
    /// </summary>
    public class WrapLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create("Orientation", typeof(StackOrientation), typeof(WrapLayout), StackOrientation.Horizontal,
                propertyChanged: (bindable, oldvalue, newvalue) => ((WrapLayout)bindable).InvalidateLayout());

        public static readonly BindableProperty RowSpacingProperty =
            BindableProperty.Create("RowSpacing", typeof(double), typeof(WrapLayout), 0.0,
                propertyChanged: (bindable, oldvalue, newvalue) => ((WrapLayout)bindable).InvalidateLayout());

        public static readonly BindableProperty ColumnSpacingProperty =
            BindableProperty.Create("ColumnSpacing", typeof(double), typeof(WrapLayout), 0.0,
                propertyChanged: (bindable, oldvalue, newvalue) => ((WrapLayout)bindable).InvalidateLayout());

        public StackOrientation Orientation
        {
            get { return (StackOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public double RowSpacing
        {
            get { return (double)GetValue(RowSpacingProperty); }
            set { SetValue(RowSpacingProperty, value); }
        }

        public double ColumnSpacing
        {
            get { return (double)GetValue(ColumnSpacingProperty); }
            set { SetValue(ColumnSpacingProperty, value); }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            // Measuring starts at the origin; with an infinite width constraint in horizontal
            // mode, no child ever wraps.
            return new SizeRequest(Arrange(0, 0, widthConstraint, heightConstraint, false));
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Arrange(x, y, width, height, true);
        }

        /// <summary>
        /// Walks the children once; with layout true it also places them. Returns the size used.
        /// </summary>
        Size Arrange(double x, double y, double width, double height, bool layout)
        {
            bool horizontal = Orientation == StackOrientation.Horizontal;
            // limit is the extent along which a line fills; gap separates neighbours within a line
            // and lineGap separates lines.
            double limit = horizontal ? width : height;
            double gap = horizontal ? ColumnSpacing : RowSpacing;
            double lineGap = horizontal ? RowSpacing : ColumnSpacing;
            double along = 0, across = 0, lineThickness = 0, longest = 0;
            foreach (View child in Children)
            {
                if (!child.IsVisible)
                    continue;
                // Each child is measured against the whole area, not against the room left in the
                // line.
                Size size = child.Measure(width, height).Request;
                double childAlong = horizontal ? size.Width : size.Height;
                double childAcross = horizontal ? size.Height : size.Width;
                // along already includes the gap after the previous child, so a child wraps when
                // that gap plus its own length would pass limit. The along > 0 test keeps the
                // first child of a line in place even if it alone is longer than limit, so no line
                // is left empty. Example: width 100, ColumnSpacing 10, RowSpacing 5, and children
                // of 40×20, 40×30 and 30×20. The first two sit at x 0 and x 50, along reaches 100,
                // and the third wraps to x 0, y 35.
                if (along > 0 && along + childAlong > limit)
                {
                    across += lineThickness + lineGap;
                    along = 0;
                    lineThickness = 0;
                }
                if (layout)
                {
                    Rectangle region = horizontal
                        ? new Rectangle(x + along, y + across, childAlong, childAcross)
                        : new Rectangle(x + across, y + along, childAcross, childAlong);
                    LayoutChildIntoBoundingRegion(child, region);
                }
                // Taken before the gap is added, so a trailing gap never widens the result; in the
                // example longest stays 90.
                longest = Math.Max(longest, along + childAlong);
                along += childAlong + gap;
                lineThickness = Math.Max(lineThickness, childAcross);
            }
            // across covers the finished lines and their gaps, and adding the last line's
            // thickness gives the example's 35 + 20 = 55, a size of 90 by 55. With no visible
            // children the result is zero by zero.
            double total = across + lineThickness;
            return horizontal ? new Size(longest, total) : new Size(total, longest);
        }
    }
}
