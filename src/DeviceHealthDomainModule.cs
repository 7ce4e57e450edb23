/*
 * An ABP module with no overrides, so it configures no services itself.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.DeviceHealth;

public class DeviceHealthDomainModule : AbpModule
{
}
