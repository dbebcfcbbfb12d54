namespace PrideTro.Enums;

/// <summary>
/// The State of a web-API answer: 0 is success, anything else a failure.
/// </summary>
public static class NcLinkerWebApiResultStateType
{
    public const int Succeed = 0;
}
