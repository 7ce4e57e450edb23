/*
 * Contract for reading a device's cached health times by device type and number.
 */
using System.Threading.Tasks;

namespace Zalvotia.Ics.DeviceHealth;

public interface IDeviceHealthCheckService
{
    Task<DeviceHealthCacheItem> GetCacheAsync(string deviceType, string deviceNo);
}
