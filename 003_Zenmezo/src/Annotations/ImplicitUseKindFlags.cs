/*
 * Two bit-flag enums whose members combine with bitwise OR, each with a composite or aliased
 * Default.
 */
using System;

namespace Zenmezo.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        /// <summary>
        /// Equals 1|2 = 3, so a test for either Itself or Members succeeds.
        /// </summary>
        WithMembers = Itself | Members
    }
}   
