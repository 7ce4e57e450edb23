/*
 * Drives the application end to end: it seeds the cache for meter M1, creates two meters, then
 * checks filters, cached times in outputs, overwriting updates, deletion and get-or-create.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Xunit;
using Zalvotia.Ics.DeviceHealth.Infos;
using Zalvotia.Ics.DeviceHealth.Infos.Dtos;

namespace Zalvotia.Ics.DeviceHealth.Tests;

public class DeviceHealthInfoAppServiceTests
{
    [Fact]
    public async Task Settings_jobs_filter_and_carry_the_cached_times()
    {
        var time = DateTime.Today;
        using var application = await AbpApplicationFactory.CreateAsync<DeviceHealthApplicationModule>();
        await application.InitializeAsync();
        // Meter:M1 is the key DeviceHealthCheckService builds for type Meter and number M1, so
        // M1's outputs carry this time.
        application.ServiceProvider.GetRequiredService<IMemoryCache>()
            .Set("Meter:M1", new DeviceHealthCacheItem { LastRecordTime = time, LastHeartbeatTime = time });
        var infos = application.ServiceProvider.GetRequiredService<IDeviceHealthInfoAppService>();
        var meter = await infos.CreateAsync(new() { Id = Guid.NewGuid(), DeviceType = "Meter", DeviceNo = "M1", RecordTimeoutMinutes = 5, IsActive = true });
        await infos.CreateAsync(new() { Id = Guid.NewGuid(), DeviceType = "Meter", DeviceNo = "M2", RecordTimeoutMinutes = 50 });

        async Task<long> Count(DeviceHealthInfoGetListInput input) => (await infos.GetListAsync(input)).TotalCount;
        // A blank DeviceType and an empty DeviceNo filter nothing, so both meters count.
        Assert.Equal(2, await Count(new() { DeviceType = " ", DeviceNo = "" }));
        Assert.Equal(1, await Count(new() { RecordTimeoutMinutes = 5 }));
        // M matches both M1 and M2, and IsActive leaves only M1, whose heartbeat time comes from
        // the cache.
        Assert.Equal(time, Assert.Single((await infos.GetListAsync(new() { DeviceNo = "M", IsActive = true })).Items).LastHeartbeatTime);

        // RecordTimeoutMinutes is left out, so the update resets it from 5 to 0, as checked next.
        await infos.UpdateAsync(meter.Id, new() { DeviceType = "Meter", DeviceNo = "M1", DeviceName = "new" });
        var got = await infos.GetAsync(meter.Id);
        Assert.Equal(("new", 0, time), (got.DeviceName, got.RecordTimeoutMinutes, got.LastRecordTime));
        await infos.DeleteAsync(meter.Id);
        // Only M2 remains.
        Assert.Equal(1, await Count(new()));

        var id = Guid.NewGuid();
        var pump = await infos.GetOrCreateAsync("Pump", id, "P1", "pump");
        Assert.Equal((false, "", null), (pump.IsActive, pump.Remark, pump.LastRecordTime));
        // The second call with the same id returns the existing entry, keeping the name pump
        // rather than other.
        Assert.Equal("pump", (await infos.GetOrCreateAsync("Pump", id, "P1", "other")).DeviceName);
    }
}
