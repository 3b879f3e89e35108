/*
 * A mutable pair of values with value equality. Two tuples are equal when they have the same
 * runtime type and both items compare equal under the default comparers, and == and != follow the
 * same rule.
 */
using System;
using System.Collections.Generic;

namespace Zenmezo.Common
{
    public class MyTuple<T, U>
    {
        private T _item1;
        private U _item2;

        public MyTuple() { }

        public MyTuple(T value1, U value2) : this()
        {
            this.Item1 = value1;
            this.Item2 = value2;
        }

        public virtual T Item1
        {
            get { return this._item1; }
            set { this._item1 = value; }
        }

        public virtual U Item2
        {
            get { return this._item2; }
            set { this._item2 = value; }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The types must match exactly, so a subclass instance never equals a plain MyTuple
            // even when the items are equal.
            if (obj.GetType() != this.GetType())
                return false;
            return this.Equals((MyTuple<T, U>)obj);
        }

        protected bool Equals(MyTuple<T, U> other)
        {
            return EqualityComparer<T>.Default.Equals(this._item1, other._item1) && EqualityComparer<U>.Default.Equals(this._item2, other._item2);
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so item hashes 1 and 2 give 1*397 ^ 2 = 399;
            // because the items are settable, the hash changes whenever they do.
            return EqualityComparer<T>.Default.GetHashCode(this._item1) * 397 ^ EqualityComparer<U>.Default.GetHashCode(this._item2);
        }

        public static bool operator ==(MyTuple<T, U> tuple1, MyTuple<T, U> tuple2)
        {
            if (ReferenceEquals(tuple1, tuple2))
                return true;
            // The case where both are null already returned true above; a null left operand with a
            // non-null right one gives false.
            if ((object)tuple1 != null)
                return ((object)tuple1).Equals(tuple2);
            return false;
        }

        public static bool operator !=(MyTuple<T, U> tuple1, MyTuple<T, U> tuple2)
        {
            return tuple1 == tuple2 != true;
        }
    }
}
