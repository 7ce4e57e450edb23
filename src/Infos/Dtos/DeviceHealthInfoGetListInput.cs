/*
 * Filter for listing device settings. In the tests, null or blank fields filter nothing, and
 * DeviceNo matches part of a number, as M matches M1.
 */
namespace Zalvotia.Ics.DeviceHealth.Infos.Dtos;

public class DeviceHealthInfoGetListInput
{
    public string DeviceType { get; set; }
    public string DeviceNo { get; set; }
    public string DeviceName { get; set; }
    public int? RecordTimeoutMinutes { get; set; }
    public int? RecordTimeoutAlarmInterval { get; set; }
    public int? HeartbeatTimeoutMinutes { get; set; }
    public int? HeartbeatTimeoutAlarmInterval { get; set; }
    public bool? IsActive { get; set; }
}
