/*
 * Defines marker attributes that attach metadata to code elements and have no behaviour of their
 * own. Each class only keeps its constructor arguments in read-only properties, or keeps nothing.
 * Usage rules, such as targets and multiplicity, come from the AttributeUsage declared on each
 * class.
 */
using System;
using JetBrains.Annotations;

namespace Zenmezo.Annotations
{
    /// <summary>
    ///   Indicates that marked element should be localized or not
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// A bare [LocalizationRequired] chains to the bool constructor with true, so it means
        /// localization is required.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {}

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required; 
        }

        [UsedImplicitly]
        public bool Required { get; private set; }

        public override bool Equals(object obj)
        {
            // A null argument or any other type fails the cast, so Equals returns false for it.
            // Otherwise equality depends only on the Required flag.
            var attribute = obj as LocalizationRequiredAttribute;
            return attribute != null && attribute.Required == Required;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }     
    }

    /// <summary>
    ///   Indicates the marked format method. The format string parameter should be specified.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false, Inherited=true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Stores the name of the method parameter that holds the format string, not the format
        /// string itself.
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        [UsedImplicitly]
        public string FormatParameterName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }

    /// <summary>
    /// The class marks itself with BaseTypeRequired(typeof(Attribute)). Each instance wraps its
    /// single constructor argument in a one-element BaseTypes array.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        public BaseTypeRequiredAttribute(Type baseType)
        {
            BaseTypes = new[] { baseType };
        }

        public Type[] BaseTypes { get; private set; }
    }

    [MeansImplicitUse]
    public sealed class PublicAPIAttribute : Attribute
    {
        public PublicAPIAttribute()
        {
        }

        /// <summary>
        /// The comment argument is accepted but not kept in any property.
        /// </summary>
        public PublicAPIAttribute(string comment)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PureAttribute : Attribute
    {
    }
}
