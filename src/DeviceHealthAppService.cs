/*
 * Gives application services a common base that sets their localization resource and ties their
 * object mapping to this module's mapper.
 */
using Zalvotia.Ics.DeviceHealth.Localization;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.DeviceHealth;

/* Inherit your application services from this class.
 */
public abstract class DeviceHealthAppService : ApplicationService
{
    protected DeviceHealthAppService()
    {
        LocalizationResource = typeof(DeviceHealthResource);
        ObjectMapperContext = typeof(DeviceHealthApplicationModule);
    }
}
