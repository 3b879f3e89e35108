/*
 * Identifies the database provider, with NotSpecified as the default zero value.
 */
namespace GarvaZo.Db
{
    public enum DbProvider
    {
        NotSpecified,
        Oracle,
        MsSql
    }
}
