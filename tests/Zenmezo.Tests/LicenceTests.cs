using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CyvaTec;
using log4net.Appender;
using log4net.Config;
using Xunit;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.ViewModels;

namespace Zenmezo.Tests
{
    /// <summary>
    /// The licence: the vendor client's refresh, the program's trial limit and the log bridge.
    /// No key is made; without the vendor's native library every check fails closed.
    /// </summary>
    [Collection("Data")]
    public class LicenceTests
    {
        // The vendor's LicenseCheck.dll is not here: the refresh the program runs must fail closed
        // and log the missing library.
        [Fact]
        public void WithoutNativeLibrary_LicenceIsNotActivated_AndTheLogSaysWhy()
        {
            var errors = new List<Exception>();
            LogLicenseEvent onLog = (message, type, ex) => { if (type == LogLicenseEventType.Error && ex != null) errors.Add(ex); };
            LicenseCheck.LogLicense += onLog;
            try
            {
                CyvaTec.LicenseManager.UpdateLicenseStatus(true);

                Assert.False(LicenseCheck.IsActivated);
                Assert.Equal(LicenseStatus.LicenseStatus_NotChecked, LicenseCheck.GetLastStatus());
                Assert.Contains(errors, ex => ex is DllNotFoundException);
            }
            finally
            {
                LicenseCheck.LogLicense -= onLog;
            }
        }

        [Fact]
        public void Restriction_StartsPastTheItemLimit_NotBefore()
        {
            DataAccessTests.NewDatabase();
            var limit = ZenmezoService.MaxCountDataItems;
            try
            {
                ZenmezoService.MaxCountDataItems = 1;
                using (var uow = new UnitOfWork())
                    uow.CourseRepository.CreateCourse("5a", DateTime.Today, DateTime.Today.AddMonths(10), new MarkSystemConfig());
                Assert.False(ZenmezoService.Instance.CheckRestriction());

                using (var uow = new UnitOfWork())
                    uow.CourseRepository.CreateCourse("5b", DateTime.Today, DateTime.Today.AddMonths(10), new MarkSystemConfig());
                Assert.True(ZenmezoService.Instance.CheckRestriction());
                Assert.True(ZenmezoService.Instance.IsRestricted);
            }
            finally
            {
                ZenmezoService.MaxCountDataItems = limit;
                ZenmezoService.Instance.CheckRestriction();
            }
        }

        // A gated action past the limit: the course's add-pupil command sends the message and stores nothing.
        [Fact]
        public void PastTheLimit_AddingAPupil_SendsRestrictedActionMessage_Instead()
        {
            DataAccessTests.NewDatabase();
            var limit = ZenmezoService.MaxCountDataItems;
            var recipient = new object();
            RestrictedActionMessage sent = null;
            DevExpress.Mvvm.Messenger.Default.Register<RestrictedActionMessage>(recipient, m => sent = m);
            try
            {
                ZenmezoService.MaxCountDataItems = 0;
                Course course;
                using (var uow = new UnitOfWork())
                    course = uow.CourseRepository.CreateCourse("5a", DateTime.Today, DateTime.Today.AddMonths(10), new MarkSystemConfig());
                ZenmezoService.Instance.CheckRestriction(); // as the licence refresh does
                var courseViewModel = new CourseViewModel(course) { NewPupilName = "Ada" };

                courseViewModel.AddPupilCommand.Execute(null);

                Assert.NotNull(sent);
                using (var uow = new UnitOfWork())
                    Assert.Empty(uow.PupilRepository.GetAll());
            }
            finally
            {
                DevExpress.Mvvm.Messenger.Default.Unregister<RestrictedActionMessage>(recipient);
                ZenmezoService.MaxCountDataItems = limit;
                ZenmezoService.Instance.CheckRestriction();
            }
        }

        // The bridge subscribes in Zenmezo.LicenseManager's static constructor; its instance
        // constructor takes the main window (WPF), so the class is initialised on its own here.
        [Fact]
        public void LicenceLogEvents_ReachLog4net_ThroughTheBridge()
        {
            var appender = new MemoryAppender();
            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Zenmezo.LicenseManager).Assembly), appender);
            RuntimeHelpers.RunClassConstructor(typeof(Zenmezo.LicenseManager).TypeHandle);

            LicenseCheck.GetLastStatus();

            Assert.Contains(appender.GetEvents(), e => e.RenderedMessage.Contains("GetLastStatus"));
        }
    }
}
