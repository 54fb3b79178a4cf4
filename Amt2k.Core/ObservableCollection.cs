/*
 * Adds a ToObservableCollection extension that copies any sequence into a new ObservableCollection
 * in enumeration order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Amt2k.Core
{
    public static class ObservableCollection
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerable)
        {
            var observableCollection = new ObservableCollection<T>();
            // A null sequence throws here when the foreach starts enumerating it.
            foreach (var item in enumerable)
                observableCollection.Add(item);
            return observableCollection;
        }
    }
}
