/*
 * Lays out a WrapLayout host as two columns of 30-high labels and shows only the labels whose
 * StyleId appears in SelectedColumnNames. The work runs on every PropertyChanging event of the
 * host, so it repeats whenever any property of the layout is about to change. Hosts that are not a
 * WrapLayout, and children that are not Labels, are left untouched.
 */
using Business;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Frame
{
    public class DgvColumnSetBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty SelectedColumnNamesProperty =
            BindableProperty.Create("SelectedColumnNames", typeof(string), typeof(DgvColumnSetBehavior), null, BindingMode.OneWay);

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
            // Until a column list is bound, labels keep their current size and visibility.
            if (SelectedColumnNames == null) return;

            WrapLayout wp = sender as WrapLayout;
             if (wp == null) return;
             // Two columns with 10 units left over: a layout 410 wide gives labels 200 wide.
             double widthCol =(wp.Width - 10) / 2;

            var listWid = new System.Collections.Generic.List<View>();
            foreach (View  o in wp.Children)
            {
                Label lb = o as Label;
                if (lb != null)
                {
                    lb.WidthRequest = widthCol;
                    lb.HeightRequest = 30;

                    // Contains is a substring test over the whole string, so a StyleId that is
                    // part of a longer listed name also counts as selected. Labels without a
                    // StyleId are hidden.
                    if (lb.StyleId != null && SelectedColumnNames.Contains(lb.StyleId.ToString()))
                    {
                        lb.IsVisible = true;
                        listWid.Add(o);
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
