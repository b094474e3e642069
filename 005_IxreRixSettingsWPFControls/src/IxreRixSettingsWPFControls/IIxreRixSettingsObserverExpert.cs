/*
 * Callback contract for setting changes tied to an optional device id.
 */
using System;

namespace IxreRixSettingsWPFControls
{
    public interface IIxreRixSettingsObserverExpert
    {
        void SettingChanged(SytaDexExpert.EIxreRixSetting eSetting, Guid? deviceId);
        bool IsBlind { get; set; }
    }
}
