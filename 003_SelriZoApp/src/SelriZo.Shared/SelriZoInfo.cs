/*
 * Exposes the version string as a public compile-time constant.
 */
namespace SelriZo.Shared;

public static class SelriZoInfo
{
    public const string Version = "1.61";
}
