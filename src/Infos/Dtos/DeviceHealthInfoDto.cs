/*
 * Read result holding the create fields plus the device's last record and heartbeat times.
 */
using System;

namespace Zalvotia.Ics.DeviceHealth.Infos.Dtos;

public class DeviceHealthInfoDto : CreateDeviceHealthInfoDto
{
    public DateTime? LastRecordTime { get; set; }
    public DateTime? LastHeartbeatTime { get; set; }
}
