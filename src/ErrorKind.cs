/// <summary>
/// Severity of a reported error, from None (0) up to Fatal (4).
/// </summary>
public enum ErrorKind
{
 None,
 Debug,
 Warning,
 Error,
 Fatal,
}
