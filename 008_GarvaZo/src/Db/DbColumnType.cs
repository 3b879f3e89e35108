/*
 * Enumerates eleven column data types: three string kinds, date-time, boolean, three integer sizes
 * and three decimal sizes.
 */
namespace GarvaZo.Db
{
    public enum DbColumnType
    {
        StringAscii,
        String,
        Text,
        DateTime,
        Boolean,
        SmallInt,
        Int,
        BigInt,
        SmallDecimal,
        Decimal,
        BigDecimal
    }
}
