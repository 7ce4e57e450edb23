/*
 * Application service that exposes create, read, update, delete and filtered listing for
 * per-device health settings, on top of the ABP CrudAppService base. Listing narrows by optional
 * text and numeric criteria. GetOrCreateAsync registers a device the first time its id is seen.
 * Every DTO that passes through the get-output mapping is enriched with the latest record and
 * heartbeat times from the health check service's cache.
 */
using Zalvotia.Ics.DeviceHealth.Infos.Dtos;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.DeviceHealth.Infos;

public class DeviceHealthInfoAppService : CrudAppService<
    DeviceHealthInfo, //The DeviceHealthInfo entity
    DeviceHealthInfoDto, //Used to show DeviceHealthInfos
    Guid, //Primary key of the DeviceHealthInfo entity
    DeviceHealthInfoGetListInput, //Used for filtering
    CreateDeviceHealthInfoDto, //Used to create a DeviceHealthInfo
    UpdateDeviceHealthInfoDto>, //Used to update a DeviceHealthInfo
    IDeviceHealthInfoAppService //implement the IDeviceHealthInfoAppService
{
    /// <summary>
    /// Get and list share one permission, while create, update and delete each require their own.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "Ics.DeviceHealth.DeviceHealthInfo";
    protected override string GetListPolicyName { get; set; } = "Ics.DeviceHealth.DeviceHealthInfo";
    protected override string CreatePolicyName { get; set; } = "Ics.DeviceHealth.DeviceHealthInfo.Create";
    protected override string UpdatePolicyName { get; set; } = "Ics.DeviceHealth.DeviceHealthInfo.Update";
    protected override string DeletePolicyName { get; set; } = "Ics.DeviceHealth.DeviceHealthInfo.Delete";

    private readonly IDeviceHealthInfoRepository _repository;
    private readonly IDeviceHealthCheckService _deviceHealthCheckService;
    /// <summary>
    /// Static, so every instance in the process shares it; a count of 1 lets only one
    /// GetOrCreateAsync run at a time. It does nothing across separate processes.
    /// </summary>
    private static readonly SemaphoreSlim CreateLock = new(1, 1);

    public DeviceHealthInfoAppService(IDeviceHealthInfoRepository repository, IDeviceHealthCheckService deviceHealthCheckService) : base(repository)
    {
        _repository = repository;
        _deviceHealthCheckService = deviceHealthCheckService;
    }

    protected override async Task<IQueryable<DeviceHealthInfo>> CreateFilteredQueryAsync(DeviceHealthInfoGetListInput input)
    {
        // WhereIf adds a condition only when its flag is true, so blank text filters and null
        // numeric filters are skipped. Text filters match substrings, so DeviceNo "A1" matches
        // "XA12". Numeric and IsActive filters need an exact match.
        return (await base.CreateFilteredQueryAsync(input))
                    .WhereIf(!string.IsNullOrWhiteSpace(input.DeviceType), x => x.DeviceType.Contains(input.DeviceType))
                    .WhereIf(!string.IsNullOrWhiteSpace(input.DeviceNo), x => x.DeviceNo.Contains(input.DeviceNo))
                    .WhereIf(!string.IsNullOrWhiteSpace(input.DeviceName), x => x.DeviceName.Contains(input.DeviceName))
                    .WhereIf(input.RecordTimeoutMinutes.HasValue, x => x.RecordTimeoutMinutes == input.RecordTimeoutMinutes)
                    .WhereIf(input.RecordTimeoutAlarmInterval.HasValue, x => x.RecordTimeoutAlarmInterval == input.RecordTimeoutAlarmInterval)
                    .WhereIf(input.HeartbeatTimeoutMinutes.HasValue, x => x.HeartbeatTimeoutMinutes == input.HeartbeatTimeoutMinutes)
                    .WhereIf(input.HeartbeatTimeoutAlarmInterval.HasValue, x => x.HeartbeatTimeoutAlarmInterval == input.HeartbeatTimeoutAlarmInterval)
                    .WhereIf(input.IsActive.HasValue, x => x.IsActive == input.IsActive);
    }
    public virtual async Task<DeviceHealthInfoDto> GetOrCreateAsync(string deviceType, Guid id, string deviceNo, string deviceName)
    {
        // Registers an unknown device on first sight, with all timeouts and alarm intervals at
        // zero and IsActive false, so a newly registered device stays inactive until its settings
        // are edited.
        await CreateLock.WaitAsync();
        try
        {
            // The existence check and the insert sit inside the lock so two concurrent calls for
            // the same id cannot both find no row and both insert. Type, number and name are used
            // only at creation; an existing record is returned unchanged.
            if (!await _repository.AnyAsync(x => x.Id == id))
                return await CreateAsync(new CreateDeviceHealthInfoDto
                {
                    Id = id,
                    DeviceType = deviceType,
                    DeviceNo = deviceNo,
                    DeviceName = deviceName,
                    RecordTimeoutMinutes = 0,
                    RecordTimeoutAlarmInterval = 0,
                    HeartbeatTimeoutMinutes = 0,
                    HeartbeatTimeoutAlarmInterval = 0,
                    IsActive = false,
                    Remark = ""
                });

            // GetAsync maps through the override below, so the result carries the cached times. It
            // also enforces the Get permission, whereas a new device needs the Create permission.
            return await GetAsync(id);
        }
        finally
        {
            // Releasing in finally keeps a failed lookup or insert from leaving the lock held and
            // blocking every later call.
            CreateLock.Release();
        }
    }
    protected override async Task<DeviceHealthInfoDto> MapToGetOutputDtoAsync(DeviceHealthInfo entity)
    {
        var dto = await base.MapToGetOutputDtoAsync(entity);
        // The cache is looked up by device type and number, not by Id. When it returns null, the
        // two time fields keep whatever the base mapping produced.
        var cache = await _deviceHealthCheckService.GetCacheAsync(dto.DeviceType, dto.DeviceNo);
        if (cache is not null)
        {
            dto.LastRecordTime = cache.LastRecordTime;
            dto.LastHeartbeatTime = cache.LastHeartbeatTime;
        }
        return dto;
    }
}
