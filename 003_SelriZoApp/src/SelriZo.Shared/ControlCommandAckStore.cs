using System;
using System.Collections.Generic;

namespace SelriZo.Shared
{
    public sealed class ControlCommandAck
    {
        public string CommandId { get; set; } = string.Empty;
        public long CreatedUtcTicks { get; set; }
        public long AcknowledgedUtcTicks { get; set; } = DateTime.UtcNow.Ticks;
        public ControlPlatform Platform { get; set; }
        public string AccountID { get; set; } = string.Empty;
        public ControlCommandAction Action { get; set; }
        public ControlCommandAckStatus Status { get; set; }
        public string Message { get; set; } = string.Empty;
    }

    public sealed class ControlCommandAckSnapshot
    {
        public long TimestampUtcTicks { get; set; } = DateTime.UtcNow.Ticks;
        public List<ControlCommandAck> Acknowledgements { get; set; } = new List<ControlCommandAck>();
    }
}
