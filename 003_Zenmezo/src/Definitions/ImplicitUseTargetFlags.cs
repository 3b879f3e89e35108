/*
 * Flags naming what implicit use applies to, combinable bitwise.
 */
using System;

namespace Zenmezo.Definitions
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        /// <summary>
        /// WithMembers is 1 | 2, which is 3.
        /// </summary>
        WithMembers = Itself | Members
    }
}
