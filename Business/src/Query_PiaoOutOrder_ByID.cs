/*
 * Holds a PiaoOutOrder, a list of QueryZhangOutOrder items and a Customer for Xamarin.Forms data
 * binding. Each setter stores the new value and then raises PropertyChanged for that property, so
 * any bound view reads it again.
 */
using System.Collections.Generic;
using Xamarin.Forms.Internals;
using Xamarin.Forms;
namespace Business
{
    /// <summary>
    /// Preserve(AllMembers = true) stops the Xamarin linker from removing members that only binding
    /// reaches through reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Query_PiaoOutOrder_ByID : BindableObject
    {
        private PiaoOutOrder _piaoOutOrder;
        private IList<QueryZhangOutOrder> _zhangOutOrder;
        private Customer _customer;

        public PiaoOutOrder piaoOutOrder
        {
            get { return _piaoOutOrder; }
            set
            {
                // No equality check is made, so assigning the same value still raises a
                // notification.
                _piaoOutOrder = value;
                OnPropertyChanged(nameof(piaoOutOrder));
                
            }

        }

        public IList<QueryZhangOutOrder> zhangOutOrder
        {
            get { return _zhangOutOrder; }
            set
            {
                // Only replacing the whole list notifies bindings; adding or removing items in
                // place raises nothing from this class.
                _zhangOutOrder = value;
                OnPropertyChanged(nameof(zhangOutOrder));
            }
        }

        public Customer customer
        {
            get { return _customer; }
            set
            {
                _customer = value;
                OnPropertyChanged(nameof(customer));
            }

        }

    }
}
