using System;
using DevExpress.Mvvm;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels.Marks
{
    /// <summary>
    /// 测试集录入ViewModel
    /// </summary>
    public partial class TestSetWindowViewModel : ViewModelBase
    {
        private sealed partial class PupilIdFilterContext
        {
            internal Guid pupilId;

            internal bool MatchesPupil(Pupil pupil)
            {
                // Compares against the Id held by this context; a null pupil argument is not
                // guarded and would throw.
                return pupil.Id == pupilId;
            }
        }
    }
}
