/*
 * The behavior filters an Entry's text as the user types, keeping a new value only if it parses as
 * a double, does not start with "." and holds at most one "."; anything else puts back the
 * previous text. Empty or null text is always accepted.
 */
using Xamarin.Forms;
using System;

namespace Frame
{
    public class IntValidationBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;            
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            // Unsubscribing here keeps the detached Entry from still being filtered.
            entry.TextChanged -= OnEntryTextChanged;            
            base.OnDetachingFrom(entry);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            int count = 0;
            double p;
            bool isValid = Double.TryParse(args.NewTextValue, out p);
            if (!string.IsNullOrEmpty(args.NewTextValue))
            {
                if (args.NewTextValue.StartsWith("."))
                    isValid = false;

                foreach (char c in args.NewTextValue)
                {
                    if (c.ToString() == ".")
                    {
                        count = count + 1;
                    }
                }
                if (count > 1)
                    isValid = false;

            }
            // This overrides the parse result, so clearing the field is allowed even though an
            // empty string fails TryParse.
            if (string.IsNullOrEmpty(args.NewTextValue))
                isValid = true;
            ((Entry)sender).Text = isValid ? args.NewTextValue : args.OldTextValue;
        }
    }
}
