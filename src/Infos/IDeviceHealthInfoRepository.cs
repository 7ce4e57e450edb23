/*
 * Repository contract for DeviceHealthInfo entities keyed by Guid.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.DeviceHealth.Infos;

public interface IDeviceHealthInfoRepository : IRepository<DeviceHealthInfo, Guid>
{
}
