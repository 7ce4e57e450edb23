/*
 * Configures the device health application module after its domain, contracts and checker modules,
 * registering AutoMapper for the mapping context that DeviceHealthAppService selects.
 */
using Zalvotia.Ics.DeviceHealth.Checker;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.DeviceHealth;

[DependsOn(
    typeof(DeviceHealthDomainModule),
    typeof(DeviceHealthApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule))]
[DependsOn(typeof(DeviceHealthCheckerModule))]
public class DeviceHealthApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<DeviceHealthApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // With validate on, any profile map that leaves members unmapped fails configuration
            // validation.
            options.AddMaps<DeviceHealthApplicationModule>(validate: true);
        });
    }
}
