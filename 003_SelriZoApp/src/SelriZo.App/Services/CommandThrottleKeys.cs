namespace SelriZo.App.Services;

/// <summary>Keys under which CommandService drops a repeat of the same emergency command within its cooldown.</summary>
public static class CommandThrottleKeys
{
    /// <summary>One synchronize request per platform, account and instrument (the instrument travels in the command's Reason).</summary>
    public static string MismatchSync(string platform, string accountId, string instrument)
    {
        // A null id becomes empty and surrounding whitespace is trimmed, so " ES " and "ES" share
        // one key. The platform is used exactly as passed.
        return $"mismatch-sync|{platform}|{(accountId ?? string.Empty).Trim()}|{(instrument ?? string.Empty).Trim()}";
    }
}
