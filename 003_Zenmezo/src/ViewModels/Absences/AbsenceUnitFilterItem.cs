using Zenmezo.DataAccess.Enums;
using Cyterix.Wpf.Mvvm;

namespace Zenmezo.ViewModels.Absences
{
    /// <summary>
    /// Représente une catégorie du filtre d'absence
    /// </summary>
    public class AbsenceUnitFilterItem : AbsenceUnitItem
    {
        #region Public properties

        /// <summary>
        /// Indique si le filtre est sélectionné
        /// </summary>
        public bool IsSelected
        {
            // Raises change notification through BindableBase, so a bound checkbox and the filter
            // stay in step.
            get => Get<bool>();
            set => Set(value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="type"></param>
        public AbsenceUnitFilterItem(AbsenceUnit type) : base(type)
        {
        }

        #endregion
    }

    /// <summary>
    /// Représente une catégorie de l'unité de l'absence
    /// </summary>
    public class AbsenceUnitItem : BindableBase
    {
        #region Private fields

        private readonly AbsenceUnit _absenceUnit;
        private string _name;

        #endregion

        #region Public properties

        /// <summary>
        /// Unité de l'absence associée à la catégorie
        /// </summary>
        public AbsenceUnit Unit => _absenceUnit;

        /// <summary>
        /// Nom de la catégorie
        /// </summary>
        public string Name { get => _name; set => _name = value; }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="type"></param>
        public AbsenceUnitItem(AbsenceUnit type)
        {
            // The unit is fixed at construction; only the label may change afterwards.
            _absenceUnit = type;
            // The label is read once from the unit; since the Name setter raises no change
            // notification, a later assignment is not shown by bindings already displayed.
            Name = type.GetLabel();
        }

        #endregion
    }
}
