namespace PELNERO.Helpers
{
    /// <summary>
    /// Reads the HRESULT status codes that the Burn engine passes to its events.
    /// </summary>
    public static class Hresult
    {
        /// <summary>
        /// An HRESULT succeeded when its severity bit is clear, i.e. the value is not negative.
        /// </summary>
        public static bool Succeeded(int status)
        {
            return status >= 0;
        }
    }
}
