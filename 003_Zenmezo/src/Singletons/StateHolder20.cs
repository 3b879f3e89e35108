namespace Singletons
{
    /// <summary>
    /// Hands out the ResourceManager of Zenmezo.Properties.Resources.
    /// </summary>
    internal static class StateHolder20
    {
        public static global::System.Resources.ResourceManager GetResourceManager()
        {
            return global::Zenmezo.Properties.Resources.ResourceManager;
        }
    }
}
