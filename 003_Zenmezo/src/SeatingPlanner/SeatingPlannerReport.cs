/*
 * Report type whose constructor gives each new instance its own file path in the system temp
 * folder, named by a fresh GUID with an .mrt extension.
 */
using System;
using Zenmezo.Reports;
using System.IO;

namespace Zenmezo.SeatingPlanner
{
    public class SeatingPlannerReport : ReportBase
    {
        private string _filePath;
        public SeatingPlannerReport()
        {
            FilePath = Path.Combine(Path.GetTempPath(),  Guid.NewGuid().ToString() + ".mrt");
        }

        public string FilePath
        {
            get
            {
                return _filePath;
            }

            set
            {
                _filePath = value;
            }
        }
    }
}
