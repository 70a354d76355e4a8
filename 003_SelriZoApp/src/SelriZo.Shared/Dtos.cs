/*
 * Enumerations naming order actions, target order kinds, control platforms, control command
 * actions and command acknowledgement states, each with implicit values counting up from zero.
 */
using System.Runtime.CompilerServices;

namespace SelriZo.Shared;

public enum OrderAction
{
    SUBMIT,
    MODIFY,
    CANCEL,
    STATE_SYNC,
    FLATTEN,
    HEARTBEAT
}

public enum TargetOrderType
{
    MARKET,
    LIMIT,
    STOP
}

/// <summary>
/// All sits at value zero, so a default ControlPlatform is All.
/// </summary>
public enum ControlPlatform
{
    All,
    NT8,
    Quantower
}

public enum ControlCommandAction
{
    ReloadConfig,
    FlattenAccount,
    FlattenAll,
    CancelAccountOrders,
    CancelAllOrders,
    ClearAlerts,
    UnlockAccount,
    IgnoreMismatch,
    SynchronizeMismatch
}

public enum ControlCommandAckStatus
{
    Accepted,
    Completed,
    Failed,
    Expired
}
