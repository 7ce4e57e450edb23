/*
 * Declares AutoMapper maps between the device health entity and its DTOs.
 */
using AutoMapper;
using Zalvotia.Ics.DeviceHealth.Infos;
using Zalvotia.Ics.DeviceHealth.Infos.Dtos;

namespace Zalvotia.Ics.DeviceHealth;

public class DeviceHealthApplicationAutoMapperProfile : Profile
{
    public DeviceHealthApplicationAutoMapperProfile()
    {
        // These two DTO timestamps are left unset by this map.
        CreateMap<DeviceHealthInfo, DeviceHealthInfoDto>()
            .ForMember(x => x.LastHeartbeatTime, opts => opts.Ignore())
            .ForMember(x => x.LastRecordTime, opts => opts.Ignore());
        // MemberList.Source validates that each DTO property maps, not that every entity member is
        // set.
        CreateMap<CreateDeviceHealthInfoDto, DeviceHealthInfo>(MemberList.Source);
        CreateMap<UpdateDeviceHealthInfoDto, DeviceHealthInfo>(MemberList.Source);
    }
}
