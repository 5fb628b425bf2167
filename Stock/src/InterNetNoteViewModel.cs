/*
 * Exposes the globally held notes as a bindable collection, filled when the view model is
 * initialized.
 */
using System.Collections.ObjectModel;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class InterNetNoteViewModel : ViewModelBase
    {

        private ObservableCollection<InterNetNote> _InterNetNotes;

        /// <summary>
        /// The setter raises a change notification so bound lists rebind.
        /// </summary>
        public ObservableCollection<InterNetNote> InterNetNotes { get { return _InterNetNotes; } set { _InterNetNotes = value; OnPropertyChanged("InterNetNotes"); } }

        public override void InitializeAsync(object navigationData)
        {
            // Copies the shared list into a new collection, so membership changes here stay local.
            InterNetNotes = new ObservableCollection<InterNetNote>(global_Set.Instance.InterNetNotes);
        }
    }
}
