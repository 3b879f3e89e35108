/*
 * BindableBase keeps view model values in a dictionary keyed by property name and raises
 * PropertyChanged when Set stores a new value, unless the caller turns that off. The name comes
 * from CallerMemberName or from a lambda such as () => Name. SetProperty works on a backing field
 * instead of the dictionary. Every setter returns true only when it stored something, so a caller
 * can chain work on that result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Cyterix.Wpf.Mvvm
{
    /// <summary>
    /// Change notification with a property bag: Get/Set keep each value under its property name.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>([CallerMemberName] string propertyName = null)
        {
            // A name never set reads as default(T). A stored value of another type throws
            // InvalidCastException at this cast.
            return values.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        protected T Get<T>(Expression<Func<T>> property)
        {
            return Get<T>(GetPropertyName(property));
        }

        /// <summary>
        /// Stores the value; returns false (and raises nothing) when it equals the stored one.
        /// </summary>
        protected virtual bool Set<T>(T value, [CallerMemberName] string propertyName = null, bool raisePropertyChanged = true)
        {
            // Equals(object, object) compares boxed values, so an int 5 and a long 5 count as
            // different.
            if (values.TryGetValue(propertyName, out var old) && Equals(old, value))
                return false;
            // A first write of the default is not stored. For example, Set(0) on a fresh int
            // property returns false and fires no event, and Get still gives 0.
            if (!values.ContainsKey(propertyName) && Equals(default(T), value))
                return false;

            values[propertyName] = value;
            if (raisePropertyChanged)
                RaisePropertyChanged(propertyName);
            return true;
        }

        protected bool Set<T>(T value, Expression<Func<T>> property, bool raisePropertyChanged = true)
        {
            return Set(value, GetPropertyName(property), raisePropertyChanged);
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return false;

            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(GetPropertyName(property));
        }

        private static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            // Only a lambda whose body is a plain member access works. A body such as
            // (object)Count is a conversion node and fails this cast with InvalidCastException.
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
