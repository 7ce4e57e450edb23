/*
 * Registers the in-memory cache service that DeviceHealthCheckService reads device times from.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.DeviceHealth.Checker;

public class DeviceHealthCheckerModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddMemoryCache();
    }
}
