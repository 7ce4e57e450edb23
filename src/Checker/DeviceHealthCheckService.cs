/*
 * Reads a device's DeviceHealthCacheItem from the memory cache under a key that joins device type
 * and number with a colon.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Volo.Abp.DependencyInjection;

namespace Zalvotia.Ics.DeviceHealth.Checker;

public class DeviceHealthCheckService : IDeviceHealthCheckService, ITransientDependency
{
    private readonly IMemoryCache _cache;

    public DeviceHealthCheckService(IMemoryCache cache)
    {
        _cache = cache;
    }

    public Task<DeviceHealthCacheItem> GetCacheAsync(string deviceType, string deviceNo)
    {
        // Meter and M1 give the key Meter:M1, and a key with no entry yields null.
        return Task.FromResult(_cache.Get<DeviceHealthCacheItem>($"{deviceType}:{deviceNo}"));
    }
}
