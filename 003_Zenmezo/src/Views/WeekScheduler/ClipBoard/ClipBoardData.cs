/*
 * Bundles one clipboard item of type T with a Copy or Cut mode and the list it was taken from; it
 * only stores these three values and does no copying or removing itself.
 */
using System.Collections.Generic;

namespace Zenmezo.Views.WeekScheduler.ClipBoard
{
    public class ClipBoardData<T>
    {
        public enum CopyMode
        {
            Copy,
            Cut
        }

        private T _itemCopied;

        public T Data
        {
            get { return _itemCopied; }
            set { _itemCopied = value; }
        }
    
        private CopyMode _mode;

        public CopyMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        private IList<T> _sourceCollection;

        /// <summary>
        /// Holds whatever list reference was assigned, and is null until one is set.
        /// </summary>
        public IList<T> Parent
        {
            get { return _sourceCollection; }
            set { _sourceCollection = value; }
        }
    }
}
