using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Nodes;
using SelriZo.App.Services;
using SelriZo.Shared;

namespace SelriZo.App.Models;

public enum BridgeLeaderPlatform
{
    NT8,
    Quantower
}
