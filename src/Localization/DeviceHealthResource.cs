/*
 * Declares a class with no members or behavior of its own.
 */
namespace Zalvotia.Ics.DeviceHealth.Localization;

public class DeviceHealthResource
{
}
