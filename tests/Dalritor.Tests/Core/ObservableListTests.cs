/*
 * Checks that ObservableList batches notifications: an add and a sort made between BeginUpdate and
 * EndUpdate raise a single Reset at EndUpdate.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Dalritor.Core.Common.Collections;
using Xunit;

namespace Dalritor.Tests.Core
{
    public class ObservableListTests
    {
        [Fact]
        public void SortInsideABatchIsReportedOnceAsResetAtEndUpdate()
        {
            var list = new ObservableList<int>();
            list.Add(3);
            list.Add(1);
            var actions = new List<NotifyCollectionChangedAction>();
            // The handler is attached after the first two adds, so only events from the batch are
            // recorded.
            list.CollectionChanged += (s, e) => actions.Add(e.Action);

            list.BeginUpdate();
            list.Add(2);
            list.Sort(i => i);
            list.EndUpdate();

            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(actions));
        }
    }
}
