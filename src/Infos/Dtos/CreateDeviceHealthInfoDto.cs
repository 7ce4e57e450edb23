/*
 * Create input holding every update field plus the Id that the new entity is stored under.
 */
using System;

namespace Zalvotia.Ics.DeviceHealth.Infos.Dtos;

public class CreateDeviceHealthInfoDto : UpdateDeviceHealthInfoDto
{
    public Guid Id { get; set; }
}
