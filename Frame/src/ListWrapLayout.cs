/*
 * Arranges visible children in a grid of equal cells sized to the available space, filling each
 * column top to bottom before moving to the next. OnMeasure and LayoutChildren both call
 * GetLayoutData, which measures every visible child without limits and derives column count, row
 * count and cell size from the largest child. That result is cached per width-and-height pair.
 * Changing a spacing property, invalidating the layout or a child's measure changing clears the
 * cache. Hidden children are skipped both when counting and when placing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Frame
{
    public class ListWrapLayout : Xamarin.Forms.Layout<View>
    {
        /// <summary>
        /// A change invalidates the layout, which also empties the size cache, so the new gap is
        /// used on the next measure; RowSpacing below works the same way.
        /// </summary>
        public static readonly BindableProperty ColumnSpacingProperty =
        BindableProperty.Create(propertyName: "ColumnSpacing",
                                returnType: typeof(double),
                                declaringType: typeof(ListWrapLayout),
                                defaultValue: 0.5,
                                propertyChanged: (bindable, oldvalue, newvalue) =>
                                {
                                    ((ListWrapLayout)bindable).InvalidateLayout();
                                });

        public static readonly BindableProperty RowSpacingProperty =
                BindableProperty.Create(propertyName: "RowSpacing",
                                        returnType: typeof(double),
                                        declaringType: typeof(ListWrapLayout),
                                        defaultValue: 0.5,
                                        propertyChanged: (bindable, oldvalue, newvalue) =>
                                        {
                                            ((ListWrapLayout)bindable).InvalidateLayout();
                                        });

        // Value stored here because it's needed in OnMeasure and LayoutChildren.
        Dictionary<Size, LayoutDataList> layoutDataCache = new Dictionary<Size, LayoutDataList>();

        public double ColumnSpacing
        {
            set { SetValue(ColumnSpacingProperty, value); }
            get { return (double)GetValue(ColumnSpacingProperty); }
        }

        public double RowSpacing
        {
            set { SetValue(RowSpacingProperty, value); }
            get { return (double)GetValue(RowSpacingProperty); }
        }

        /// <summary>
        /// Total size is cells times count plus one gap between each neighbouring pair, e.g. 3
        /// columns of width 99.67 with spacing 0.5 give about 300 wide.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            LayoutDataList data = GetLayoutData(widthConstraint, heightConstraint);

            // No visible children yields an empty request; the cached data then holds zero rows
            // and columns.
            if (data.VisibleChildCount == 0)
                return new SizeRequest();

            return new SizeRequest(new Size(data.CellSize.Width * data.Columns + ColumnSpacing * (data.Columns - 1),
                              data.CellSize.Height * data.Rows + RowSpacing * (data.Rows - 1)));
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            LayoutDataList data = GetLayoutData(width, height);

            if (data.VisibleChildCount == 0)
                return;

            // Placement runs down a column: each child moves y by one cell plus RowSpacing until
            // Rows cells are filled, then y resets and x steps to the next column. With 7 children
            // in 3 rows, the columns hold 3, 3 and 1.
            double xChild = x,
                   yChild = y;

            int row = 0,
                col = 0;

            foreach (View view in Children)
            {
                if (!view.IsVisible)
                    continue;
                var rectangle = new Rectangle(new Point(xChild, yChild), data.CellSize);
                LayoutChildIntoBoundingRegion(view, rectangle);
                if (++row == data.Rows)
                {
                    row = 0;
                    col++;
                    yChild = y;
                    xChild += ColumnSpacing + data.CellSize.Width;
                }
                else
                {
                    yChild += RowSpacing + data.CellSize.Height;
                }
            }
        }


        /// <summary>
        /// Returns the cached data for this exact width and height if present; otherwise it
        /// measures the children and stores the result until an invalidation override clears the
        /// cache.
        /// </summary>
        LayoutDataList GetLayoutData(double width, double height)
        {
            Size widthAndHeight = new Size(width, height);

            if (layoutDataCache.ContainsKey(widthAndHeight))
            {
                return layoutDataCache[widthAndHeight];
            }

            int visibleChildCount = 0;
            Size maxChildSize = new Size();

            // Loop through children to get count and maximum size.
            foreach (View view in Children.Where(View => View.IsVisible))
            {
                visibleChildCount++;

                // Unlimited constraints let each child report its natural size, and the largest
                // one sets the minimum cell.
                SizeRequest childSizeRequest = view.Measure(double.PositiveInfinity,
                                                            double.PositiveInfinity);

                maxChildSize.Width = Math.Max(maxChildSize.Width, childSizeRequest.Request.Width);
                maxChildSize.Height = Math.Max(maxChildSize.Height, childSizeRequest.Request.Height);
            }

            int columns;
            int rows;

            LayoutDataList layoutData = new LayoutDataList();

            if (visibleChildCount != 0)
            {
                // Calculate rows and columns based on maximum size.
                if (double.IsPositiveInfinity(width))
                {
                    columns = visibleChildCount;
                    rows = 1;
                }
                else
                {
                    // Each column needs one child width plus one gap; adding a gap to the width
                    // covers the last column, which has none. With width 300, spacing 0.5 and
                    // widest child 99.5, 300.5 / 100 gives 3 columns, and 7 children need (7 + 2)
                    // / 3 = 3 rows, rounded up.
                    columns = (int)((width + ColumnSpacing) / (maxChildSize.Width + ColumnSpacing));
                    // A width narrower than the widest child would give zero columns, so at least
                    // one is kept.
                    columns = Math.Max(1, columns);
                    rows = (visibleChildCount + columns - 1) / columns;
                }
                // Calculate actual child cell size.
                Size cellSize = new Size();

                if (double.IsPositiveInfinity(width))
                {
                    cellSize.Width = maxChildSize.Width;
                }
                else
                {
                    // Finite space is split evenly after the gaps, so cells stretch to fill it:
                    // (300 - 0.5 * 2) / 3 ≈ 99.67.
                    cellSize.Width = (width - ColumnSpacing * (columns - 1)) / columns;
                }
                if (double.IsPositiveInfinity(height))
                {
                    cellSize.Height = maxChildSize.Height;
                }
                else
                {
                    cellSize.Height = (height - RowSpacing * (rows - 1)) / rows;
                }
                layoutData = new LayoutDataList(visibleChildCount, cellSize, rows, columns);
            }

            layoutDataCache.Add(widthAndHeight, layoutData);

            return layoutData;
        }

        /// <summary>
        /// Both overrides clear the cache so that changed children or properties are measured
        /// again.
        /// </summary>
        protected override void InvalidateLayout()
        {
            base.InvalidateLayout();
            layoutDataCache.Clear();
        }

        protected override void OnChildMeasureInvalidated()
        {
            base.OnChildMeasureInvalidated();
            layoutDataCache.Clear();
        }
    }

    /// <summary>
    /// Result of one GetLayoutData pass; the default value has zero counts and an empty cell size.
    /// </summary>
    struct LayoutDataList
    {
        public LayoutDataList(int visibleChildCount, Size cellSize, int rows, int columns) : this()
        {
            VisibleChildCount = visibleChildCount;
            CellSize = cellSize;
            Rows = rows;
            Columns = columns;
        }

        public int VisibleChildCount { private set; get; }

        public Size CellSize { private set; get; }

        public int Rows { private set; get; }

        public int Columns { private set; get; }
    }
}
