/*
 * Attribute carrying a culture code string, read off LanguageType members by Language.
 */
namespace Zenmezo.Localization.Attributes
{
	using Cyterix.Wpf.Mvvm.Attributes;
	using Zenmezo.Attributes.Base;

	public class CultureCodeAttribute : AttributeBase, IAttribute
	{
		public CultureCodeAttribute(string value)
			: base(value)
		{
		}
	}
}
