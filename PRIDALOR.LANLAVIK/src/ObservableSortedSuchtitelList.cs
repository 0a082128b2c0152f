using System;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Sorted list that raises collection-change events only through explicit OnCollectionChanged
    /// calls, because SortedList itself fires none.
    /// </summary>
    [Serializable]
    public class ObservableSortedSuchtitelList<TPositionstext> : SortedList<TPositionstext, TPositionstext>, INotifyCollectionChanged
    {
        #region Constructor

        #endregion

        #region Properties

        /// <summary>
        /// Enables or disables that CollectionChanged events will be raised on cahnges of this collection
        /// </summary>
        private bool bSuspendCollectionChangedNotification = false;

        #endregion

        #region Public Methods

        /// <summary>
        /// Suspends notification events to the collection and items
        /// </summary>
        public void SuspendCollectionChangedNotification()
        {
            // While suspended, OnCollectionChanged drops events instead of queueing them.
            this.bSuspendCollectionChangedNotification = true;
        }

        /// <summary>
        /// Resumes normal notification events to the collection and items
        /// </summary>
        public void ResumeCollectionChangedNotification()
        {
            this.bSuspendCollectionChangedNotification = false;
            // Resuming always sends a Reset so that listeners reload everything missed while
            // suspended.
            this.OnCollectionChanged( NotifyCollectionChangedAction.Reset );
        }

        #endregion

        /// <summary>
        /// Occurs when an item is added, removed, changed, moved, or the entire list is refreshed.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises a CollectionChanged event (if not suspended).
        /// </summary>
        /// <param name="action">Action of the event being raised.</param>
        public virtual void OnCollectionChanged( NotifyCollectionChangedAction action )
        {
            NotifyCollectionChangedEventHandler f = CollectionChanged;

            // The handler is copied into a local first so that an unsubscribe between the check
            // and the call cannot cause a null call.
            if ( f != null && !bSuspendCollectionChangedNotification )
            {
                f( this, new NotifyCollectionChangedEventArgs( action ) );
            }
        }
    }
}
