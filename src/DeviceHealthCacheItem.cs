/*
 * A device's last record and heartbeat times as cached in memory, each of which may be null.
 */
using System;

namespace Zalvotia.Ics.DeviceHealth;

public class DeviceHealthCacheItem
{
    public DateTime? LastRecordTime { get; set; }
    public DateTime? LastHeartbeatTime { get; set; }
}
