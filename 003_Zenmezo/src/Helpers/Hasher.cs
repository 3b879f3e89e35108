using System;
using System.Security.Cryptography;
using System.Text;

namespace Zenmezo
{
    /// <summary>
    /// Hex SHA-256 of a text, used for folder names that must not show the text itself.
    /// </summary>
    internal static class Hasher
    {
        internal static string Hash(object owner, string text)
        {
            using (var sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
        }
    }
}
