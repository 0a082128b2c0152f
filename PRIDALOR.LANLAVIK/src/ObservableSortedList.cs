using System;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Sorted list keyed by position number that raises change events only when callers invoke
    /// OnCollectionChanged.
    /// </summary>
    [Serializable]
    public class ObservableSortedList<TPositionsnummer, TPosition> : SortedList<TPositionsnummer, TPosition>, INotifyCollectionChanged
    {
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
            this.bSuspendCollectionChangedNotification = true;
        }

        /// <summary>
        /// Resumes normal notification events to the collection and items
        /// </summary>
        public void ResumeCollectionChangedNotification()
        {
            // Unlike the search-title list, the Reset is sent only if notifications were actually
            // suspended, so a plain resume call is silent.
            if ( this.bSuspendCollectionChangedNotification == true )
            {
                this.bSuspendCollectionChangedNotification = false;
                // Reset tells bound views to rebuild, since individual changes made during the
                // suspension were not reported.
                this.OnCollectionChanged( NotifyCollectionChangedAction.Reset );
            }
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

            if ( f != null && !bSuspendCollectionChangedNotification )
            {
                f( this, new NotifyCollectionChangedEventArgs( action ) );
            }
        }

        /// <summary>
        /// Single-item form, for Add or Remove of one key/value pair.
        /// </summary>
        public virtual void OnCollectionChanged( NotifyCollectionChangedAction action, KeyValuePair<TPositionsnummer, TPosition> obj )
        {
            NotifyCollectionChangedEventHandler f = CollectionChanged;

            if ( f != null && !bSuspendCollectionChangedNotification )
            {
                f( this, new NotifyCollectionChangedEventArgs( action, obj ) );
            }
        }
        /// <summary>
        /// Replace form: the new item comes before the old one, as NotifyCollectionChangedEventArgs
        /// expects.
        /// </summary>
        public virtual void OnCollectionChanged( NotifyCollectionChangedAction action, KeyValuePair<TPositionsnummer, TPosition> objNew, KeyValuePair<TPositionsnummer, TPosition> objOld )
        {
            NotifyCollectionChangedEventHandler f = CollectionChanged;

            if ( f != null && !bSuspendCollectionChangedNotification )
            {
                f( this, new NotifyCollectionChangedEventArgs( action, objNew, objOld ) );
            }
        }

        /// <summary>
        /// Replace form with the index of the replaced item.
        /// </summary>
        public virtual void OnCollectionChanged( NotifyCollectionChangedAction action, KeyValuePair<TPositionsnummer, TPosition> objNew, KeyValuePair<TPositionsnummer, TPosition> objOld, int idx )
        {
            NotifyCollectionChangedEventHandler f = CollectionChanged;

            if ( f != null && !bSuspendCollectionChangedNotification )
            {
                f( this, new NotifyCollectionChangedEventArgs( action, objNew, objOld, idx ) );
            }
        }

        /// <summary>
        /// Occurs when the filter of this collection is changed.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event NotifyCollectionChangedEventHandler FilterChanged;

        /// <summary>
        /// Raises a FilterChanged event.
        /// </summary>
        /// <param name="action">Action of the event being raised.</param>
        public void OnFilterChanged( NotifyCollectionChangedAction action )
        {
            NotifyCollectionChangedEventHandler f = FilterChanged;

            if ( f != null )
            {
                f( this, new NotifyCollectionChangedEventArgs( action ) );
            }
        }
    }
}
