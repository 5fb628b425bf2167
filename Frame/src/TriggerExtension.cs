/*
 * Builds Xamarin.Forms property triggers in code: CreateTrigger starts a Trigger for the target
 * type, AddSetter adds setters, and SetWhen fixes the property and value to watch, optionally adds
 * an enter action, and returns the finished Trigger.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// Builds a property trigger in code, as XAML's &lt;Trigger&gt; does:
    /// property.CreateTrigger&lt;T&gt;().AddSetter(...).SetWhen&lt;T&gt;(property, "True", onTrue)
    /// gives a Trigger for T's Triggers collection. onTrue runs each time the condition becomes true.
    /// </summary>
    public static class TriggerExtension
    {
        public static TriggerBuilder CreateTrigger<T>(this BindableProperty property) where T : BindableObject
        {
            return new TriggerBuilder(new Trigger(typeof(T)) { Property = property });
        }

        public class TriggerBuilder
        {
            readonly Trigger trigger;

            public TriggerBuilder(Trigger trigger)
            {
                this.trigger = trigger;
            }

            public TriggerBuilder AddSetter(BindableProperty property, object value)
            {
                trigger.Setters.Add(new Setter { Property = property, Value = value });
                return this;
            }

            public Trigger SetWhen<T>(BindableProperty property, string value, Action<T> onTrue = null) where T : BindableObject
            {
                // Replaces the property given to CreateTrigger, so the trigger watches only the
                // one passed here.
                trigger.Property = property;
                // The string becomes the property's type through Convert.ChangeType, so "True"
                // becomes the bool true; a type it cannot convert to makes this throw.
                trigger.Value = Convert.ChangeType(value, property.ReturnType);
                // Added only to EnterActions, so nothing runs when the condition turns false
                // again.
                if (onTrue != null)
                    trigger.EnterActions.Add(new ActionTrigger<T>(onTrue));
                return trigger;
            }
        }

        class ActionTrigger<T> : TriggerAction<T> where T : BindableObject
        {
            readonly Action<T> action;

            public ActionTrigger(Action<T> action)
            {
                this.action = action;
            }

            protected override void Invoke(T sender)
            {
                action(sender);
            }
        }
    }
}
