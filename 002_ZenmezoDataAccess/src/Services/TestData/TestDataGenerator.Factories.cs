/*
 * Builds test entities (courses, pupils, guardians, notes, tasks, teachers and schedule items)
 * from the arguments plus fixed contact and address values, and saves each one at once. Each
 * factory opens its own UnitOfWork, saves through the matching repository and disposes the unit
 * before returning the object. Entities are tied together only by Guid arguments, so a pupil's or
 * course's id from one call is passed into later calls. PickRandomItem draws from string arrays
 * using the shared random field.
 */
using System;
using System.Linq;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Services.TestData
{
  public partial class TestDataGenerator
  {
    #region Methods

    private string PickRandomItem(string[] a_aNames)
    {
      // Next's upper bound is exclusive, so for three names the index is 0, 1 or 2. An empty array
      // gives 0, and ElementAt then throws.
      var nRandom = this.random.Next(0, a_aNames.Count());

      return a_aNames.ElementAt(nRandom);
    }

    private Course CreateCourse(string a_sClassName, DateTime a_dtStart, DateTime a_dtEnd)
    {
      var oCourse = new Course();
      // The course is the only entity whose Id this file assigns. The other factories here leave
      // Id as they find it.
      oCourse.Id = Guid.NewGuid();
      oCourse.Name = a_sClassName;
      oCourse.FirstDayOfSchoolYear = a_dtStart;
      oCourse.LastDayOfSchoolYear = a_dtEnd;
      // The first period ends six months after the start. AddMonths clamps the day, so a start on
      // the 31st ends on the 30th if that later month has only 30 days.
      oCourse.LastDateOfPeriod1 = a_dtStart.AddMonths(6);

      // No separate commit call follows Save before the unit is disposed.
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
      oPupil.Name = a_sFirstName;
      oPupil.LastName = a_sLastName;
      oPupil.Gender = a_oGender;

      var oContact = new Contact();
      // The address is the first name, a dot and the last name, joined directly to the first entry
      // of emailDomains2. That entry supplies everything after the last name, and an empty
      // emailDomains2 throws.
      oContact.EMail = a_sFirstName + "." + a_sLastName + this.emailDomains2[0];
      // These phone values are the same for every pupil.
      oContact.PhoneNumber = "+491700000000";
      oContact.PhoneNumberTwo = "+49411000000";
      oContact.ReachableAt = "+49411 000001";

      oPupil.Contact = oContact;

      var oAddress = new Address();
      oAddress.Street = a_sStreet;
      oAddress.Zip = a_sPostCode;
      // City is fixed, while Country takes the first entry of cities2, which must therefore be
      // non-empty.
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
      oGuardian.Name = a_sFirstName;
      oGuardian.LastName = a_sLastName;
      oGuardian.EMail = a_sPhone;
      // PupilId is the only link from the guardian to its pupil.
      oGuardian.PupilId = a_gPupilID;

      using (var oUnitOfWork = new UnitOfWork())
      {
        oUnitOfWork.GuardianRepository.Save(oGuardian);
      }

      return oGuardian;
    }

    private Note CreateNote(
      string a_sNoteText, string a_sSubject, Guid a_gPupilID, Guid a_gCourseID, DateTime a_dtDeadline
      , Evaluation a_dtEvaluation
    )
    {
      // The callers pass the pupil's and then the course's id.
      var oNote = new Note();
      oNote.Comment = a_sNoteText;
      oNote.Tag = a_sSubject;
      oNote.PupilId = a_gPupilID;
      oNote.CourseId = a_gCourseID;
      oNote.Date = a_dtDeadline;
      oNote.Evaluation = a_dtEvaluation;

      using (var oUnitOfWork = new UnitOfWork())
      {
        oUnitOfWork.NoteRepository.Save(oNote);
      }

      return oNote;
    }

    private Entities.Task CreateTask(
      DateTime a_dtDeadline, string a_sSubject, Guid a_gPupilID, Guid a_gCourseID, Int32 a_nDuration
    )
    {
      // The callers pass the pupil's and then the course's id; the task has no duration of its own.
      var oTask = new Entities.Task();
      // StartTime takes the deadline argument unchanged.
      oTask.StartTime = a_dtDeadline;
      oTask.Description = a_sSubject;
      oTask.PupilId = a_gPupilID;
      oTask.CourseId = a_gCourseID;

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
      oTeacher.Name = a_sFirstName;
      oTeacher.LastName = a_sLastName;
      // The category argument is stored as Title.
      oTeacher.Title = a_sCategory;

      var oContact = new Contact();
      oContact.EMail = a_sFirstName + "." + a_sLastName + this.emailDomains2[0];
      oContact.PhoneNumber = "+491700000000";
      oContact.PhoneNumberTwo = "+49412000000";
      oContact.ReachableAt = "+49412 000001";

      oTeacher.Contact = oContact;

      // The subject id argument becomes the teacher's CourseId.
      oTeacher.CourseId = a_gSubjectID;

      var oAddress = new Address();
      oAddress.Street = a_sStreet;
      oAddress.Zip = a_sPostCode;
      oAddress.City = "Aurich";
      // As for pupils, Country comes from the first entry of cities2 and City is fixed.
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
      // The week day follows from Day.
      oScheduleItem.Day = a_dtDate;
      // Description receives the duration string as given.
      oScheduleItem.Description = a_sDuration;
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
