namespace CyvaTec.ClientSettings
{
  /// <summary>
  /// Kinds of customer detail a client may request at registration.
  /// </summary>
  public enum FieldType
  {
    /// <summary>
    /// Explicit values from 0 upward; keep them if numbers are stored.
    /// </summary>
    Company       = 0,
    FullName      = 1,
    FamilyName    = 2,
    Forename      = 3,
    Email         = 4,
    UserDefined1  = 5,
    UserDefined2  = 6,

    // The names the host program uses for the same fields.
    Name          = FullName,
    UserEMail     = Email,
    CustomerName  = Company,
  }
}
