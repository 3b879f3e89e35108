using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace PELNERO.Models
{
    /// <summary>
    /// Base class that raises PropertyChanged for a property named by an expression, e.g.
    /// RaisePropertyChanged(() => this.State).
    /// </summary>
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(((MemberExpression)propertyExpression.Body).Member.Name));
            }
        }
    }
}
