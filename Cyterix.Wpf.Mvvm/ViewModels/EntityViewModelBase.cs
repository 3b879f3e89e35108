using System.Runtime.CompilerServices;

namespace Cyterix.Wpf.Mvvm.ViewModels
{
    /// <summary>
    /// View model over one entity: EntitySet writes the entity's property of the same name,
    /// IsModified flags unsaved changes, Save and RefreshItem are done by the derived class.
    /// </summary>
    public abstract class EntityViewModelBase<T> : ViewModelBase
    {
        protected EntityViewModelBase(T entity)
        {
            Entity = entity;
        }

        public T Entity { get; protected set; }

        public bool IsModified
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>An entity view model without its entity (e.g. after a RefreshItem that found nothing) is not saved.</summary>
        public virtual bool IsValid => Entity != null;

        public virtual void Save()
        {
        }

        public virtual void RefreshItem()
        {
        }

        /// <summary>
        /// Writes value into the entity's property propertyName; returns false (and raises
        /// nothing) when the entity already holds it.
        /// </summary>
        protected virtual bool EntitySet<TValue>(TValue value, [CallerMemberName] string propertyName = null)
        {
            var property = Entity.GetType().GetProperty(propertyName);
            if (Equals(property.GetValue(Entity), value))
                return false;

            property.SetValue(Entity, value);
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
