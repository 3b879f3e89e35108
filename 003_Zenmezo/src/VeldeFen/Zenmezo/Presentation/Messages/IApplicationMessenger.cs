using System.Collections.Generic;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels.Absences;

namespace VeldeFen.Zenmezo.Presentation.Messages
{
    /// <summary>
    /// Defines methods to send messages to the application UI.
    /// </summary>
    public interface IApplicationMessenger
    {
        /// <summary>
        /// Creates a new pupil absence for the current course.
        /// </summary>
        /// <param name="absenceItemViewModel">A <see cref="AbsenceItemViewModel"/> with pre-populated category and date already.</param>
        /// <param name="pupils">Optionally, the pupils to creat absences for.</param>
        /// <returns>The newly created <see cref="AbsenceItemViewModel"/>, or null if the operation was canceled.</returns>
        AbsenceItemViewModel CreatePupilAbsence(AbsenceItemViewModel absenceItemViewModel, List<Pupil> pupils = null);

        /// <summary>
        /// Edits a given pupil absence.
        /// </summary>
        /// <param name="pupilAbsenceToEdit">The absence to edit.</param>
        /// <param name="pupils">Optionally, the pupils to edit absences for.</param>
        /// <returns>True if the user has edited and saved the absence, false if the user cancled.</returns>
        bool EditPupilAbsence(AbsenceItemViewModel pupilAbsenceToEdit, List<Pupil> pupils = null);
    }
}
