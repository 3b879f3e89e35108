namespace CyvaTec
{
    /// <summary>
    /// How the native library reaches the licence server.
    /// </summary>
    public enum ProxyType
    {
        ProxyType_AutoDetect = 0,
    }
}
