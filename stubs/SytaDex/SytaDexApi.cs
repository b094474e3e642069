// Stand-in for the IxreRix audio engine's API (namespace SytaDex): its enums and interfaces, as the IxreRixSettingsWPFControls call them.
using System;

namespace SytaDex
{
    /// <summary>
    /// The engine's settings. Each speaker position has three names, one value.
    /// </summary>
    public enum EIxreRixSetting
    {
        eIxreRixSettingUndefined = 0,

        ENS3DSpkSetting_PosFL = 1,
        ENS3DSpkSetting_PosFR = 2,
        ENS3DSpkSetting_PosFC = 3,
        ENS3DSpkSetting_PosSwfr = 4,
        ENS3DSpkSetting_PosRL = 5,
        ENS3DSpkSetting_PosRR = 6,
        ENS3DSpkSetting_PosSL = 7,
        ENS3DSpkSetting_PosSR = 8,

        IXRERIX_CUSTOM_1_CHANNEL_FRONT_LEFT = ENS3DSpkSetting_PosFL,
        IXRERIX_CUSTOM_1_CHANNEL_FRONT_RIGHT = ENS3DSpkSetting_PosFR,
        IXRERIX_CUSTOM_1_CHANNEL_CENTER = ENS3DSpkSetting_PosFC,
        IXRERIX_CUSTOM_1_CHANNEL_LFE = ENS3DSpkSetting_PosSwfr,
        IXRERIX_CUSTOM_1_CHANNEL_REAR_LEFT = ENS3DSpkSetting_PosRL,
        IXRERIX_CUSTOM_1_CHANNEL_REAR_RIGHT = ENS3DSpkSetting_PosRR,
        IXRERIX_CUSTOM_1_CHANNEL_SIDE_LEFT = ENS3DSpkSetting_PosSL,
        IXRERIX_CUSTOM_1_CHANNEL_SIDE_RIGHT = ENS3DSpkSetting_PosSR,

        // SL and SR are the rear speakers here, SSL and SSR the side ones.
        E_REND3D_CUSTOM_SPEAKER_POS_FL = ENS3DSpkSetting_PosFL,
        E_REND3D_CUSTOM_SPEAKER_POS_FR = ENS3DSpkSetting_PosFR,
        E_REND3D_CUSTOM_SPEAKER_POS_C = ENS3DSpkSetting_PosFC,
        E_REND3D_CUSTOM_SPEAKER_POS_SW = ENS3DSpkSetting_PosSwfr,
        E_REND3D_CUSTOM_SPEAKER_POS_SL = ENS3DSpkSetting_PosRL,
        E_REND3D_CUSTOM_SPEAKER_POS_SR = ENS3DSpkSetting_PosRR,
        E_REND3D_CUSTOM_SPEAKER_POS_SSL = ENS3DSpkSetting_PosSL,
        E_REND3D_CUSTOM_SPEAKER_POS_SSR = ENS3DSpkSetting_PosSR,

        eIxreRixSettingSurroundVirtualizer = 9,
        eIxreRixSettingBassBoostLevel = 10,
        eIxreRixSettingHeadphoneVolume = 11,
        eIxreRixSettingHeadphoneName = 12,
        eIxreRixSettingEqualizerBands = 13
    }

    public enum EIxreRixSettingType
    {
        eIxreRixSettingTypeBoolean = 0,
        eIxreRixSettingTypeNumber = 1,
        eIxreRixSettingTypePercentage = 2,
        eIxreRixSettingTypeString = 3,
        eIxreRixSettingTypeRealArray = 4,

        IXRERIX_SETTING_BOOL = eIxreRixSettingTypeBoolean,
        IXRERIX_SETTING_FLOAT = eIxreRixSettingTypeNumber,
        IXRERIX_SETTING_LONG = eIxreRixSettingTypePercentage
    }

    /// <summary>
    /// The kind of store that holds a setting.
    /// </summary>
    public enum EIxreRixSettingSource
    {
        eIxreRixSettingSourceUnknown = 0,
        eIxreRixSettingSourceOperatingSystem = 1,
        eIxreRixSettingSourceApplication = 2,
        eIxreRixSettingSourceProfile = 3,
        eIxreRixSettingSourceDevice = 4
    }

    public enum EIxreRixSettingDevice
    {
        eIxreRixSettingDeviceUndefined = 0,
        eIxreRixSettingDeviceHeadphone = 1,
        eIxreRixSettingDeviceSpeaker = 2,
        eIxreRixSettingDeviceVirtualSpeaker = 3
    }

    public enum EIxreRixSettingClass
    {
        eIxreRixSettingClassUser = 0
    }

    /// <summary>
    /// One setting of a store. Number settings are floats, percentage settings ints; the traits
    /// give default, minimum and maximum.
    /// </summary>
    public interface ISetting
    {
        void GetSetting(out EIxreRixSetting pSetting);
        void GetType(out EIxreRixSettingType pType);
        void GetState(out bool pbState);
        void GetClass(out EIxreRixSettingClass pClass);
        void GetDevice(out EIxreRixSettingDevice pDevice);
        void GetBoolSetting(out bool pbValue);
        void SetBoolSetting(bool bValue);
        void GetFloatSetting(out float pfValue);
        void SetFloatSetting(float fValue);
        void GetFloatTraits(out float pfDefault, out float pfMin, out float pfMax);
        void GetLongSetting(out int plValue);
        void SetLongSetting(int lValue);
        void GetLongTraits(out int plDefault, out int plMin, out int plMax);
        void GetStringSetting(out string psValue);
        void SetStringSetting(string sValue);
        void GetStringTraits(out string psDefault);
        void GetRealArraySetting(out float[] pValues);
        void SetRealArraySetting(float[] values);
    }

    public interface IStore
    {
        void GetSettingCount(out int pCount);
        void GetSetting(int index, out ISetting ppSetting);
        /// <summary>
        /// Gives null when the store does not hold the setting.
        /// </summary>
        void OpenSetting(EIxreRixSetting setting, out ISetting ppSetting);
    }

    public interface IProfile
    {
        void GetId(out Guid pId);
        void GetName(out string psName);
        void OpenStore(out IStore ppStore);
        void CanBeDeleted(out bool pbCanBeDeleted);
        void CanBeReset(out bool pbCanBeReset);
        void Reset();
    }

    public interface IApplication
    {
        void GetId(out Guid pId);
        void OpenStore(out IStore ppStore);
        void GetProfile(out IProfile ppProfile);
        void SetProfile(IProfile pProfile);
    }

    /// <summary>
    /// What the engine tells its registered clients.
    /// </summary>
    public interface INotificationClient
    {
        void GlobalSettingChanged(EIxreRixSetting value);
        void GlobalStreamListChanged();
        void ApplicationAdded(Guid appId);
        void ApplicationRemoved(Guid appId);
        void ApplicationChanged(Guid appId);
        void ApplicationSettingChanged(Guid appId, EIxreRixSetting value);
        void ApplicationStreamListChanged(Guid appId);
        void ProfileAdded(Guid profileId);
        void ProfileRemoved(Guid profileId);
        void ProfileChanged(Guid profileId);
        void ProfileSettingChanged(Guid profileId, EIxreRixSetting value);
    }
}
