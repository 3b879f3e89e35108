using System;
using System.Linq;
using log4net.Appender;
using log4net.Config;
using Xunit;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Tests
{
    /// <summary>
    /// 003's side of the licence: one state (LicenseCheck.IsActivated), the trial limit and the
    /// log bridge. No key is made; without the vendor's native library every check fails closed.
    /// </summary>
    [Collection("Data")]
    public class LicenceTests003
    {
        [Fact]
        public void WithoutNativeLibrary_TheProgramReadsNotActivated()
        {
            Assert.False(ZenmezoService.Instance.IsActivated);
            Assert.Equal(CyvaTec.LicenseCheck.IsActivated, ZenmezoService.Instance.IsActivated);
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

        [Fact]
        public void LicenceLogEvents_ReachLog4net_ThroughTheBridge()
        {
            var appender = new MemoryAppender();
            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(LicenseManager).Assembly), appender);
            _ = new LicenseManager(null);

            CyvaTec.LicenseCheck.GetLastStatus();

            Assert.Contains(appender.GetEvents(), e => e.RenderedMessage.Contains("GetLastStatus"));
        }
    }
}
