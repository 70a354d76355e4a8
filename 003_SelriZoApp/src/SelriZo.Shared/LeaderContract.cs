/*
 * Enumerations for the two bridge leader platforms and three alert severity levels.
 */
namespace SelriZo.Shared;

public enum BridgeLeaderPlatform
{
    NT8,
    Quantower
}

public enum BridgeAlertSeverity
{
    Info,
    Warning,
    Critical
}
