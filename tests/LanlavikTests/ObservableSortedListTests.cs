/*
 * Tests the sorted observable lists. While notifications are suspended, adds keep the list sorted
 * by key and raise no events, and resuming raises a single Reset in place of the held-back adds.
 * The same holds for the Suchtitel variant, whose change call takes only the action. The last test
 * checks that Add and Replace events carry the items they are given and, where passed, the index.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class ObservableSortedListTests
    {
        [Fact]
        public void SuspendedList_StaysSorted_AndResumeRaisesOneReset()
        {
            var liste = new ObservableSortedList<string, int>();
            var events = new List<NotifyCollectionChangedAction>();
            liste.CollectionChanged += (s, e) => events.Add(e.Action);

            liste.SuspendCollectionChangedNotification();
            // The keys are added out of order to show that sorting holds while the events are held
            // back.
            foreach (string key in new[] { "111.300", "111.100", "111.200" })
            {
                liste.Add(key, key.Length);
                // Each add is announced by hand, the way a caller of the list would do it; while
                // suspended, these calls raise nothing.
                liste.OnCollectionChanged(NotifyCollectionChangedAction.Add, new KeyValuePair<string, int>(key, key.Length));
            }
            Assert.Empty(events);

            liste.ResumeCollectionChangedNotification();
            // A second resume with nothing pending raises no further event, so exactly one Reset
            // is expected.
            liste.ResumeCollectionChangedNotification();

            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(events));
            Assert.Equal(new[] { "111.100", "111.200", "111.300" }, liste.Keys);
        }

        [Fact]
        public void SuchtitelList_StaysSorted_AndResumeRaisesOneReset()
        {
            var liste = new ObservableSortedSuchtitelList<string>();
            var events = new List<NotifyCollectionChangedAction>();
            liste.CollectionChanged += (s, e) => events.Add(e.Action);

            liste.SuspendCollectionChangedNotification();
            foreach (string titel in new[] { "Mauerwerk", "Abbruch", "Gerüst" })
            {
                liste.Add(titel, titel);
                liste.OnCollectionChanged(NotifyCollectionChangedAction.Add);
            }
            liste.ResumeCollectionChangedNotification();

            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(events));
            Assert.Equal(new[] { "Abbruch", "Gerüst", "Mauerwerk" }, liste.Keys);
        }

        [Fact]
        public void ItemNotifications_CarryTheirItems()
        {
            var liste = new ObservableSortedList<string, int>();
            var args = new List<NotifyCollectionChangedEventArgs>();
            liste.CollectionChanged += (s, e) => args.Add(e);
            var alt = new KeyValuePair<string, int>("111.100", 1);
            var neu = new KeyValuePair<string, int>("111.100", 2);

            liste.OnCollectionChanged(NotifyCollectionChangedAction.Add, neu);
            liste.OnCollectionChanged(NotifyCollectionChangedAction.Replace, neu, alt);
            // The overload that takes an index puts it into NewStartingIndex; the other calls are
            // checked only for their items.
            liste.OnCollectionChanged(NotifyCollectionChangedAction.Replace, neu, alt, 4);

            Assert.Equal(neu, args[0].NewItems[0]);
            for (int i = 1; i < 3; i++)
            {
                Assert.Equal(neu, args[i].NewItems[0]);
                Assert.Equal(alt, args[i].OldItems[0]);
            }
            Assert.Equal(4, args[2].NewStartingIndex);
        }
    }
}
