/*
 * Handler signature reporting a setting change for one profile id.
 */
using System;

namespace IxreRixSettingsWPFControls
{
    public delegate void ProfileSettingChangedEvent(
        Object sender,
        Guid profileId,
        SytaDex.EIxreRixSetting value);
}
