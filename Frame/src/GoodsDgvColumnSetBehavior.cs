/*
 * Same column filtering as DgvColumnSetBehavior, but in a single column. On each PropertyChanging
 * of a WrapLayout host, every Label child is sized to the layout's full width less 10 and 30 high.
 * A label stays visible only if its StyleId occurs in SelectedColumnNames.
 */
using Business;
using System;
using System.Linq;
using Xamarin.Forms;

namespace Frame
{
    public class GoodsDgvColumnSetBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty SelectedColumnNamesProperty =
            BindableProperty.Create("SelectedColumnNames", typeof(string), typeof(GoodsDgvColumnSetBehavior), null, BindingMode.OneWay);

        public string SelectedColumnNames
        {
            get { return (string)GetValue(SelectedColumnNamesProperty); }
            set { SetValue(SelectedColumnNamesProperty, value); }
        }
        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);

            bindable.PropertyChanging += Bindable_PropertyChanging;

         

        }

      

        protected override void OnDetachingFrom(View bindable)
        {
            base.OnDetachingFrom(bindable);
        }

        private void Bindable_PropertyChanging(object sender,  PropertyChangingEventArgs e)
        {
            if (SelectedColumnNames == null) return;

            WrapLayout wp = sender as WrapLayout;
             if (wp == null) return;
             // A layout 410 wide gives labels 400 wide, one per row.
             double widthCol =(wp.Width - 10) ;


            foreach (View  o in wp.Children)
            {
                Label lb = o as Label;
                if (lb != null)
                {
                    lb.WidthRequest = widthCol;
                    lb.HeightRequest = 30;

                    // This is a substring test over the whole SelectedColumnNames string, so a
                    // StyleId that is part of a longer listed name is also shown.
                    if (SelectedColumnNames.Contains(lb.StyleId.ToString()))
                    {
                        lb.IsVisible = true;
                      
                    }
                    else
                    {
                        lb.IsVisible = false;
                    }
                }
            }

           

          

        }

    }
}
