/*
 * Holds the identifying data for a report: an id, a test name, a test date and a test weight, all
 * fixed at construction and exposed read-only. The three constructors differ only in which values
 * the caller supplies.
 */
using System;
using Singletons;

namespace Zenmezo.Reports
{
    public class ReportHeader
    {
        private readonly Guid _id;
        private readonly DateTime _testDate;
        private readonly string _testName;
        private readonly int _testWeight;

        /// <summary>
        /// TestDate is left at default(DateTime) here because no date is supplied.
        /// </summary>
        public ReportHeader(Guid id, string testName, int testWeight)
        {
            _id = id;
            _testName = testName;
            _testWeight = testWeight;
        }

        public ReportHeader(Guid id, string testName, DateTime testDate)
        {
            _id = id;
            _testDate = testDate;
            _testName = testName;
            // With no weight given, the weight is read from the shared ConstantPool instead.
            _testWeight = ConstantPool.ReadInt32(16300);
        }

        public ReportHeader(Guid id, string testName, DateTime testDate, int testWeight)
        {
            _id = id;
            _testDate = testDate;
            _testName = testName;
            _testWeight = testWeight;
        }

        public Guid Id => _id;

        public string TestName => _testName;

        public DateTime TestDate => _testDate;

        public int TestWeight => _testWeight;
    }
}
