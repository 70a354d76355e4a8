/*
 * Holds one shared instance of each application service, built by static initializers and exposed
 * through get-only static properties, so every caller reaches the same service objects.
 */
namespace SelriZo.App.Services;

public static class AppServices
{
    public static StatusService StatusService { get; } = new();
    public static CommandService CommandService { get; } = new();
    public static ConfigService ConfigService { get; } = new();
    public static HeartbeatService HeartbeatService { get; } = new();
    public static LicenseService LicenseService { get; } = new();
    public static SupportBundleService SupportBundleService { get; } = new();
    public static NewsService NewsService { get; } = new();
    public static AppSettingsService AppSettingsService { get; } = new();
    public static UpdateService UpdateService { get; } = new();
}
