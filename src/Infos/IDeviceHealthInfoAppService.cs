/*
 * CRUD over device health settings keyed by Guid.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.DeviceHealth.Infos.Dtos;

namespace Zalvotia.Ics.DeviceHealth.Infos;

public interface IDeviceHealthInfoAppService : ICrudAppService<DeviceHealthInfoDto, Guid,
    DeviceHealthInfoGetListInput, CreateDeviceHealthInfoDto, UpdateDeviceHealthInfoDto>
{
    /// <summary>
    /// In the tests, a repeat call with the same id keeps the first name, and a new entry starts
    /// inactive with an empty Remark.
    /// </summary>
    Task<DeviceHealthInfoDto> GetOrCreateAsync(string deviceType, Guid id, string deviceNo, string deviceName);
}
