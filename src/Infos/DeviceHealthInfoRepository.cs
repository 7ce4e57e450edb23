/*
 * Keeps DeviceHealthInfo entities in MemoryRepository's in-memory dictionary, keyed by Guid id.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.DeviceHealth.Infos;

public class DeviceHealthInfoRepository : MemoryRepository<DeviceHealthInfo, Guid>, IDeviceHealthInfoRepository
{
}
