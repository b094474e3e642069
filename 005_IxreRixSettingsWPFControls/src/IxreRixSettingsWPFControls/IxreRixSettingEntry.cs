/*
 * Pairs an engine setting id with a control's setting list; the id is fixed by the constructor,
 * and the list type adds nothing to List.
 */
using System.Collections.Generic;
using SytaDex;

namespace IxreRixSettingsWPFControls
{
    /// <summary>
    /// One setting of a control's NSettingList.
    /// </summary>
    public class IxreRixSettingEntry
    {
        public IxreRixSettingEntry(EIxreRixSetting eSetting)
        {
            NSetting = eSetting;
        }

        public EIxreRixSetting NSetting { get; private set; }
    }

    public class IxreRixSettingEntryList : List<IxreRixSettingEntry>
    {
    }
}
