using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Zenmezo.ViewModels.WeekScheduler
{
    /// <summary>
    /// Keeps each property's value from before its first change in an edit, so RevertChanges can
    /// restore it.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Contains the object that indicate the view has been modified. Use to store the original value of the
        /// changed properties
        /// </summary>
        private IDictionary<string, object> _propertiesModified = new Dictionary<string, object>();

        private bool _isEditing;

        protected ViewModelBase()
        {
            // Only changes announced through RaisePropertyChanging are recorded.
            this.PropertyChanging += ViewModelPropertyChanging;
            this.PropertyChanged += ViewModelPropertyChanged;
        }

        /// <summary>
        /// Occurs when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Inform that a property has been modified
        /// </summary>
        protected void RaisePropertyChanged(string name)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Clear the stored original values when editing starts
        /// </summary>
        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Starting an edit drops the previous edit's values. Ending one keeps them, so Cancel
            // still works afterwards.
            if (e.PropertyName == "IsEditing")
            {
                if (this.IsEditing)
                    this.ClearChanges();
            }
        }

        /// <summary>
        /// Save the original value of the property the first time it is modified
        /// </summary>
        private void ViewModelPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (this.IsEditing)
                this.SaveProperty(e.PropertyName);
        }

        /// <summary>
        /// Occurs when a property is modified
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Inform that a property is going to be changed
        /// </summary>
        protected void RaisePropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Get / Set the IsEditing state of the view
        /// </summary>
        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                // Setting true again must not wipe the values saved so far.
                if (_isEditing == value)
                    return;

                _isEditing = value;
                this.RaisePropertyChanged("IsEditing");
            }
        }

        /// <summary>
        /// Save the original value of the changed property
        /// </summary>
        private void SaveProperty(string propertyName)
        {
            // The first value wins: a property changed from A to B, then to C, still stores A.
            if (_propertiesModified.ContainsKey(propertyName))
                return;

            // Throws unless the name matches a public instance property of the runtime type.
            object value = this.GetType().GetProperty(propertyName).GetValue(this, null);
            _propertiesModified.Add(propertyName, value);
        }

        /// <summary>
        /// Revert to the original value the modified properties
        /// </summary>
        public void RevertChanges()
        {
            foreach (var propertyModified in _propertiesModified)
            {
                // The setter raises the change events again. Any key SaveProperty would add is
                // already present, so the dictionary is not modified during the loop.
                this.GetType().GetProperty(propertyModified.Key).SetValue(this, propertyModified.Value, null);
            }
        }

        /// <summary>
        /// Raise all the property changed event
        /// </summary>
        public void RaiseAllPropertyChanged()
        {
            // DeclaredOnly skips inherited properties such as IsEditing but includes private ones.
            PropertyInfo[] propertyInfos = this.GetType().GetProperties(BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < propertyInfos.Length; i++)
            {
                var propertyInfo = propertyInfos[i];
                this.RaisePropertyChanged(propertyInfo.Name);
            }
        }

        /// <summary>
        /// Clear the modification of the view
        /// </summary>
        public void ClearChanges()
        {
            _propertiesModified.Clear();
        }

        /// <summary>
        /// Save the modifications existing in the view - override in case you need to do more stuff on save
        /// </summary>
        protected virtual void Save()
        {
            // After this, Cancel has nothing to restore.
            ClearChanges();
        }

        /// <summary>
        /// Cancel the modifications existing in the view - override in case you need to do more stuff on cancel
        /// </summary>
        protected virtual void Cancel()
        {
            // The stored values are kept, so Cancel can be repeated with the same result.
            RevertChanges();
        }
    }
}
