using System.Collections.Generic;
using System.Linq;
using Zenmezo.DataAccess.Enums;
using Cyterix.Wpf.Mvvm;

namespace Zenmezo.ViewModels.Absences
{
    /// <summary>
    /// Représentation statistique des absences
    /// </summary>
    public class AbsenceStatsViewModel : BindableBase
    {
        #region Private fields

        /// <summary>
        /// liste brute des absences
        /// </summary>
        private readonly List<AbsenceItemViewModel> _absencesList;

        #endregion

        #region Public properties

        /// <summary>
        /// Nb d'absence journée excusée
        /// </summary>
        public int DayExcused
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Nb d'absence journée non excusée
        /// </summary>
        public int DayNotExcused
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Nb d'absence cours excusée
        /// </summary>
        public int SessionExcused
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Nb d'absence cours non excusée
        /// </summary>
        public int SessionNotExcused
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Nb d'absence heure excusée
        /// </summary>
        public int TimeExcused
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Nb d'absence heure non excusée
        /// </summary>
        public int TimeNotExcused
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Nb total d'absence en journée
        /// </summary>
        public int TotalDay
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Nb total d'absence en cours
        /// </summary>
        public int TotalSession
        {
            get => Get<int>();
            set => Set(value);
        }

        /// <summary>
        /// Nb total d'absence en heures
        /// </summary>
        public int TotalTime
        {
            get => Get<int>();
            set => Set(value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="absences">liste brute des absences</param>
        public AbsenceStatsViewModel(List<AbsenceItemViewModel> absences)
        {
            // The list is kept by reference and read only once here, so later changes to it do not
            // update the counts; a new instance is needed to refresh them.
            _absencesList = absences;
            // Runs in the constructor, so every count is filled before the first binding reads it;
            // an empty list leaves all nine counts at zero.
            LoadStats();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Charger les données statistiques
        /// </summary>
        private void LoadStats()
        {
            // The three units are independent, so this order has no effect on the results.
            GetDayStats();
            GetSessionStats();
            GetTimeStats();
        }

        /// <summary>
        /// Raffraichir les données statistiques en fonction d'un type d'absence
        /// </summary>
        private void GetDayStats()
        {
            // Absences whose unit is not Dayly, Session or Time are counted in no property at all.
            var list = FilterList(AbsenceUnit.Day);
            // Counts are weighted by AbsenceCount, not by the number of items: two excused entries
            // of 3 and 1 give DayExcused = 4.
            DayExcused = list.Where(c => c.IsExcused).Sum(c => c.Duration);
            DayNotExcused = list.Where(c => !c.IsExcused).Sum(c => c.Duration);
            // The total is computed from the two properties just set, so it must come after them;
            // with 4 excused and 2 not excused, TotalDay = 6.
            TotalDay = DayExcused + DayNotExcused;
        }

        /// <summary>
        /// Raffraichir les données statistiques en fonction d'un type d'absence
        /// </summary>
        private void GetSessionStats()
        {
            var list = FilterList(AbsenceUnit.Session);
            // Same weighting as the day counts, applied to the Session items.
            SessionExcused = list.Where(c => c.IsExcused).Sum(c => c.Duration);
            SessionNotExcused = list.Where(c => !c.IsExcused).Sum(c => c.Duration);
            TotalSession = SessionExcused + SessionNotExcused;
        }

        /// <summary>
        /// Raffraichir les données statistiques en fonction d'un type d'absence
        /// </summary>
        private void GetTimeStats()
        {
            var list = FilterList(AbsenceUnit.Time);
            // Same weighting as the day counts, applied to the Time items.
            TimeExcused = list.Where(c => c.IsExcused).Sum(c => c.Duration);
            TimeNotExcused = list.Where(c => !c.IsExcused).Sum(c => c.Duration);
            TotalTime = TimeExcused + TimeNotExcused;
        }

        /// <summary>
        /// Récupérer la liste des absences en fonction de l'unité
        /// </summary>
        /// <param name="unit">type de l'unité de l'absence</param>
        /// <returns>Liste des absences correspondante</returns>
        private List<AbsenceItemViewModel> FilterList(AbsenceUnit unit)
        {
            // Materialised with ToList so the excused and not excused sums do not filter the raw
            // list twice.
            return _absencesList.Where(c => c.Unit == unit).ToList();
        }

        #endregion
    }
}
