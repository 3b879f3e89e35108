namespace Singletons
{
    /// <summary>
    /// Hands out the ResourceManager of Zenmezo.Properties.Resources.
    /// </summary>
    internal static class ResourceManagerHolder
    {
        public static global::System.Resources.ResourceManager GetResourceManager()
        {
            return global::Zenmezo.Properties.Resources.ResourceManager;
        }
    }
}
