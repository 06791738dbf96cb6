/// <summary>
/// Holds the Fody and Costura version strings as internal constants.
/// </summary>
internal class UpdateHostSettings_ProcessedByFody
{
    internal const string FodyVersion = "6.9.3.0";
    internal const string Costura = "6.2.0";
}
