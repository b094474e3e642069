/*
 * Callback contract for setting and stream-list changes, with a settable IsBlind flag.
 */
using System;

namespace IxreRixSettingsWPFControls
{
    public interface IIxreRixSettingsObserver
    {
        void SettingChanged(SytaDex.EIxreRixSetting eSetting, Guid? appId, Guid? profileId);
        void StreamListChanged();
        bool IsBlind { get; set; }
    }
}
