/*
 * Enums for licence-check outcomes and the option flags used with TurboActivate. Both flag enums
 * carry Flags, so values combine with bitwise OR; for example, TA_USER | TA_DISALLOW_VM is 6.
 */
using System;

namespace wyDay.TurboActivate
{
    public enum IsGenuineResult
    {
        Genuine,
        GenuineFeaturesChanged,
        NotGenuine,
        NotGenuineInVM,
        InternetError
    }

    [Flags]
    public enum TA_DateCheckFlags : uint
    {
        TA_HAS_NOT_EXPIRED = 1
    }

    [Flags]
    public enum TA_Flags : uint
    {
		TA_SYSTEM = 1,
		TA_USER = 2,
		TA_DISALLOW_VM = 4,

		TA_UNVERIFIED_TRIAL = 16,
		TA_VERIFIED_TRIAL = 32
    }
}
