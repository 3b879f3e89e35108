/*
 * A static, process-wide store keyed by format string, kept apart from the system clipboard.
 * SetData adds or replaces the entry for its format and then raises DataChanged. Clear empties
 * every format and also raises it. GetData returns null for an unknown format instead of throwing.
 * Every caller shares the same dictionary and handler list.
 */
using System;
using System.Collections.Generic;

namespace Zenmezo.Views.WeekScheduler.ClipBoard
{
    public static class CustomClipBoard
    {
        private static Dictionary<string, object> _data = new Dictionary<string, object>();

        private static Dictionary<string, object> data
        {
            get { return CustomClipBoard._data; }
            set { CustomClipBoard._data = value; }
        }

        /// <summary>
        /// Storing under an existing format overwrites the earlier item, and DataChanged fires on
        /// every call, even when the same item is stored again.
        /// </summary>
        public static void SetData(string format, object item)
        {
            if (!ContainsData(format))
                data.Add(format, item);
            else
                data[format] = item;
            RaiseDataChanged();
        }

        /// <summary>
        /// A null result means either no entry or a stored null; ContainsData tells the two apart.
        /// </summary>
        public static object GetData(string format)
        {
            if (ContainsData(format))
                return data[format];
            else
                return null;
        }

        public static bool ContainsData(string format)
        {
            return data.ContainsKey(format);
        }

        public static void Clear()
        {
            data.Clear();
            RaiseDataChanged();
        }

        private static EventHandler _dataChanged;

        public static event EventHandler DataChanged
        {
            add { _dataChanged = (EventHandler)Delegate.Combine(_dataChanged, value); }
            remove { _dataChanged = (EventHandler)Delegate.Remove(_dataChanged, value); }
        }

        public static void RaiseDataChanged()
        {
            // Reads the delegate into a local once, so the null check and the call see the same
            // handler list; the sender is null because there is no instance.
            EventHandler handler = _dataChanged;
            if (handler != null)
                handler(null, new EventArgs());
        }
    }
}
