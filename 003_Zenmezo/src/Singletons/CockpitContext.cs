/*
 * Holds one settable CockpitViewModel reference, which stays null until something assigns it.
 */
using Zenmezo.ViewModels;

namespace Singletons
{
    internal class CockpitContext
    {
        public Zenmezo.ViewModels.CockpitViewModel CockpitViewModel
        {
            get;
            set;
        }
    }
}
