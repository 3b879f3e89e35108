/*
 * Holds one pupil view model in a public field, null until assigned.
 */
using Zenmezo.ViewModels;

namespace Singletons
{
    internal class PupilContext
    {
        public Zenmezo.ViewModels.PupilViewModel Pupil;
    }
}
