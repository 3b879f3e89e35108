namespace Zenmezo.Attributes
{
	using Cyterix.Wpf.Mvvm.Attributes;
	using Zenmezo.Attributes.Base;

	/// <summary>
	/// Marks a LanguageType member with the display name that Language reads into Name.
	/// </summary>
	public class NameAttribute : AttributeBase, IAttribute
	{
		public NameAttribute(string value)
			: base(value)
		{
		}
	}
}
