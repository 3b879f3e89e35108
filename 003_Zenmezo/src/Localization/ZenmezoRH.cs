namespace Zenmezo
{
    /// <summary>
    /// Restriction texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class ZenmezoRH
    {
        public static string NotAllowedToCreateTask => Properties.Resources.ResourceManager.GetString("NotAllowedToCreateTask", Properties.Resources.Culture);
    }
}
