/*
 * Formats Guids and UTC times as text literals for database statements.
 */
using System;

namespace Zenmezo.DataAccess.Helpers
{
    public static class DBHelper
    {
        public static string NewGuid()
        {
            return Guid(System.Guid.NewGuid());
        }

        public static string Guid(System.Guid guid)
        {
            // The 16 bytes are in ToByteArray order and become 32 uppercase hex digits after 0x; a
            // byte of 10 is written as 0A.
            byte[] bytes = guid.ToByteArray();

            System.Text.StringBuilder sb = new System.Text.StringBuilder(bytes.Length * 8);

            foreach (byte b in bytes)
                sb.AppendFormat("{0:X2}", b);

            return "0x" + sb.ToString();
        }

        public static string DateTimeUtc(DateTime dt)
        {
            // A Local value is shifted to UTC before formatting; a Utc value stays as it is.
            return @"""" + dt.ToUniversalTime().DataProviderTime() + @"""";
        }
    }
}
