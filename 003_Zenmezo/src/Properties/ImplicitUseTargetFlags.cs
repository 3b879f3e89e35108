/*
 * Flags naming what implicit use applies to, combinable bitwise.
 */
using System;

namespace Zenmezo.Properties
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        /// <summary>
        /// WithMembers sets both bits, giving 3.
        /// </summary>
        WithMembers = Itself | Members
    }
}
