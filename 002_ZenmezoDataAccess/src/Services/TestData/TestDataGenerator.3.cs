using System;
using System.Linq;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Services.TestData
{
  public partial class TestDataGenerator
  {
    #region Methods

    /// <summary>
    /// Precondition: a_aNames must hold at least one item; Random.Next(0, n) returns 0..n-1, so an
    /// empty array makes ElementAt throw.
    /// </summary>
    private string PickRandomItem(string[] a_aNames)
    {
      // The upper bound of Random.Next is exclusive, so for 5 names nRandom is 0 to 4 and every
      // name can be picked.
      var nRandom = this.random.Next(0, a_aNames.Count());

      return a_aNames.ElementAt(nRandom);
    }

    private Course CreateCourse(string a_sClassName, DateTime a_dtStart, DateTime a_dtEnd)
    {
      var oCourse = new Course();
      oCourse.ID = Guid.NewGuid();
      oCourse.Name = a_sClassName;
      oCourse.StartDate = a_dtStart;
      oCourse.EndDate = a_dtEnd;
      // The grade phase ends six months after the start, e.g. a course starting on 1 August gets 1
      // February of the next year.
      oCourse.GradePhaseEndDate = a_dtStart.AddMonths(6);

      // Each record is saved in its own unit of work, so every Create call commits on its own and
      // earlier records stay saved if a later one fails.
      using (var oUnitOfWork = new UnitOfWork())
      {
        oUnitOfWork.CourseRepository.Save(oCourse);
      }

      return oCourse;
    }

    private Pupil CreatePupil(
      string a_sFirstName, string a_sLastName, Gender a_oGender, string a_sStreet, string a_sPostCode
    )
    {
      var oPupil = new Pupil();
      oPupil.FirstName = a_sFirstName;
      oPupil.LastName = a_sLastName;
      oPupil.Gender = a_oGender;

      var oContact = new Contact();
      // The address is built from the raw names, so names with spaces or umlauts go into the
      // address unchanged.
      oContact.Email = a_sFirstName + "." + a_sLastName + this.emailDomains2[0];
      oContact.PhoneMobile = "+491700000000";
      oContact.PhoneHome = "+49411000000";
      oContact.PhoneBusiness = "+49411 000001";

      oPupil.Contact = oContact;

      var oAddress = new Address();
      oAddress.Street = a_sStreet;
      oAddress.PostCode = a_sPostCode;
      oAddress.City = "Aurich";
      oAddress.Country = this.cities2[0];

      oPupil.Address = oAddress;

      using (var oUnitOfWork = new UnitOfWork())
      {
        oUnitOfWork.PupilRepository.Save(oPupil);
      }

      return oPupil;
    }

    private Guardian CreateGuardian(
      string a_sFirstName, string a_sLastName, string a_sPhone, Guid a_gPupilID
    )
    {
      var oGuardian = new Guardian();
      oGuardian.FirstName = a_sFirstName;
      oGuardian.LastName = a_sLastName;
      oGuardian.Phone = a_sPhone;
      oGuardian.PupilID = a_gPupilID;

      using (var oUnitOfWork = new UnitOfWork())
      {
        oUnitOfWork.GuardianRepository.Save(oGuardian);
      }

      return oGuardian;
    }

    private Note CreateNote(
      string a_sNoteText, string a_sSubject, Guid a_gCreatedBy, Guid a_gPupilID, DateTime a_dtDeadline
      , Evaluation a_dtEvaluation
    )
    {
      var oNote = new Note();
      oNote.NoteText = a_sNoteText;
      oNote.Subject = a_sSubject;
      oNote.CreatedByID = a_gCreatedBy;
      oNote.PupilID = a_gPupilID;
      // The assignee is set to the pupil, so every generated note is assigned to the pupil it
      // concerns.
      oNote.AssigneeID = a_gPupilID;
      oNote.Deadline = a_dtDeadline;
      oNote.Evaluation = a_dtEvaluation;

      using (var oUnitOfWork = new UnitOfWork())
      {
        oUnitOfWork.NoteRepository.Save(oNote);
      }

      return oNote;
    }

    private Entities.Task CreateTask(
      DateTime a_dtDeadline, string a_sSubject, Guid a_gCreatedBy, Guid a_gPupilID, Int32 a_nDuration
    )
    {
      var oTask = new Entities.Task();
      oTask.Date = a_dtDeadline;
      oTask.Subject = a_sSubject;
      oTask.CreatedById = a_gCreatedBy;
      oTask.PupilId = a_gPupilID;
      // TeacherId is set to the pupil's ID, not to a teacher's ID.
      oTask.TeacherId = a_gPupilID;
      oTask.Duration = a_nDuration;

      using (var oUnitOfWork = new UnitOfWork())
      {
        oUnitOfWork.TaskRepository.Save(oTask);
      }

      return oTask;
    }

    private Teacher CreateTeacher(
      string a_sFirstName, string a_sLastName, Guid a_gSubjectID, string a_sCategory, string a_sStreet
      , string a_sPostCode
    )
    {
      var oTeacher = new Teacher();
      oTeacher.FirstName = a_sFirstName;
      oTeacher.LastName = a_sLastName;
      // Gender is set as text here, while pupils take a Gender value; every generated teacher gets
      // "Male".
      oTeacher.Gender = "Male";

      var oContact = new Contact();
      oContact.Email = a_sFirstName + "." + a_sLastName + this.emailDomains2[0];
      oContact.PhoneMobile = "+491700000000";
      oContact.PhoneHome = "+49412000000";
      oContact.PhoneBusiness = "+49412 000001";

      oTeacher.Contact = oContact;

      oTeacher.SubjectID = a_gSubjectID;

      var oAddress = new Address();
      oAddress.Street = a_sStreet;
      oAddress.PostCode = a_sPostCode;
      oAddress.City = "Aurich";
      oAddress.Country = this.cities2[0];

      oTeacher.Address = oAddress;

      using (var oUnitOfWork = new UnitOfWork())
      {
        oUnitOfWork.TeacherRepository.Save(oTeacher);
      }

      return oTeacher;
    }

    private ScheduleItem CreateScheduleItem(
      string a_sNote, DateTime a_dtDate, string a_sDuration, Int32 a_nWeekDay, Int32 a_nHour
    )
    {
      var oScheduleItem = new ScheduleItem();
      oScheduleItem.Note = a_sNote;
      oScheduleItem.Date = a_dtDate;
      // Duration is stored as text here, while CreateTask takes a whole number.
      oScheduleItem.Duration = a_sDuration;
      oScheduleItem.WeekDay = a_nWeekDay;
      oScheduleItem.Hour = a_nHour;

      using (var oUnitOfWork = new UnitOfWork())
      {
        oUnitOfWork.ScheduleItemRepository.Save(oScheduleItem);
      }

      return oScheduleItem;
    }

    #endregion
  }
}
