namespace Zenmezo.ViewModels.Marks
{
	/// <summary>
	/// Kind of a certification entry: the half-year certificate (period 0) or the year certificate.
	/// </summary>
	public enum CertificationType
	{
		HalfYear,
		FullYear
	}
}
