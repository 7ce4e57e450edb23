/*
 * Entity holding one device's health-check settings under a Guid id: timeout and alarm-interval
 * values for records and for heartbeats, an active flag and a remark.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.DeviceHealth.Infos;

public class DeviceHealthInfo : Entity<Guid>
{
    public string DeviceType { get; set; }
    public string DeviceNo { get; set; }
    public string DeviceName { get; set; }
    public int RecordTimeoutMinutes { get; set; }
    public int RecordTimeoutAlarmInterval { get; set; }
    public int HeartbeatTimeoutMinutes { get; set; }
    public int HeartbeatTimeoutAlarmInterval { get; set; }
    public bool IsActive { get; set; }
    public string Remark { get; set; }
}
