namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; its type alone signals that the licence state was checked again.
    /// </summary>
    public class LicenseRefreshedMessage
    {
    }
}
