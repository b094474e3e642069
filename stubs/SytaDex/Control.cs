// Stand-in for the IxreRix audio engine (namespace SytaDex): one engine in memory for the whole process, with an operating-system store, a "Default" application and a list of profiles, each store with its own values.
using System;
using System.Collections.Generic;

namespace SytaDex
{
    /// <summary>
    /// The engine. Every Control of a process sees the same state, and each change reaches the
    /// registered clients at once, on the thread that made it.
    /// </summary>
    public class Control
    {
        /// <summary>
        /// The default profile, which cannot be deleted; SettingsUserControl.DefaultProfileId names it.
        /// </summary>
        static readonly Guid DefaultProfileId = new Guid("cb20036f-c569-4860-b58f-c6b50de8f834");

        static readonly ClientList<INotificationClient> s_Clients = new ClientList<INotificationClient>();
        static readonly Store s_Store = new Store(Setting.Of(EIxreRixSettingSource.eIxreRixSettingSourceOperatingSystem),
            value => Notify(client => client.GlobalSettingChanged(value)));
        static readonly List<Profile> s_Profiles = new List<Profile>()
        {
            new Profile(DefaultProfileId, "Default", null),
            new Profile(new Guid("5e76e6b4-fcd2-4eeb-81fe-43a8cae902e1"), "Music", null),
            new Profile(new Guid("1dae7471-6351-40f3-b4b1-6ec8a6f8bb9f"), "Movie", null)
        };
        static readonly Application s_Application = new Application(new Guid("7b0023b6-e31d-4bfd-ae46-f40e3dcfa7a7"), "Default", s_Profiles[0]);

        internal static void Notify(Action<INotificationClient> call)
        {
            s_Clients.Notify(call);
        }

        /// <summary>
        /// Each call adds one registration, and each unregistration drops one.
        /// </summary>
        public void RegisterNotificationClient(ref INotificationClient client)
        {
            s_Clients.Add(client);
        }

        public void UnregisterNotificationClient(ref INotificationClient client)
        {
            s_Clients.Remove(client);
        }

        public void OpenStore(out IStore store)
        {
            store = s_Store;
        }

        public void GetSettingSource(EIxreRixSetting setting, out EIxreRixSettingSource source)
        {
            Setting known = Array.Find(Setting.Catalogue, s => s.Id == setting);
            source = known != null ? known.Source : EIxreRixSettingSource.eIxreRixSettingSourceUnknown;
        }

        public void OpenApplication(string name, out IApplication application)
        {
            application = String.Equals(name, s_Application.Name, StringComparison.OrdinalIgnoreCase) ? s_Application : null;
        }

        public void OpenDefaultApplication(out IApplication application)
        {
            application = s_Application;
        }

        public void GetProfileCount(out int count)
        {
            count = s_Profiles.Count;
        }

        public void GetProfile(int index, out IProfile profile)
        {
            profile = s_Profiles[index];
        }

        /// <summary>
        /// Gives null for an id no profile has.
        /// </summary>
        public void OpenProfile(Guid id, out IProfile profile)
        {
            profile = s_Profiles.Find(p => p.Id == id);
        }

        public void OpenDefaultProfile(out IProfile profile)
        {
            profile = s_Profiles[0];
        }

        /// <summary>
        /// Adds a copy of the profile, values included, under a new id and the name "name copy";
        /// null when no profile has that id.
        /// </summary>
        public void DuplicateProfile(Guid id, out IProfile profile)
        {
            profile = null;
            Profile source = s_Profiles.Find(p => p.Id == id);
            if (source == null)
            {
                return;
            }
            Profile copy = new Profile(Guid.NewGuid(), source.Name + " copy", source.Store);
            s_Profiles.Add(copy);
            profile = copy;
            Notify(client => client.ProfileAdded(copy.Id));
        }

        /// <summary>
        /// The default profile is not removed. An application that used the removed profile gets
        /// the default one.
        /// </summary>
        public void RemoveProfile(IProfile profile)
        {
            Profile removed = profile as Profile;
            if (removed == null || removed.Id == DefaultProfileId || !s_Profiles.Remove(removed))
            {
                return;
            }
            if (s_Application.Profile == removed)
            {
                s_Application.SetProfile(s_Profiles[0]);
            }
            Notify(client => client.ProfileRemoved(removed.Id));
        }

        internal class Profile : IProfile
        {
            internal readonly Guid Id;
            internal readonly string Name;
            internal readonly Store Store;

            /// <summary>
            /// The store starts with the values of 'from', or with the defaults when it is null.
            /// </summary>
            internal Profile(Guid id, string name, Store from)
            {
                Id = id;
                Name = name;
                Store = new Store(from != null ? from.Settings : Setting.Of(EIxreRixSettingSource.eIxreRixSettingSourceProfile),
                    value => Notify(client => client.ProfileSettingChanged(id, value)));
            }

            public void GetId(out Guid id)
            {
                id = Id;
            }

            public void GetName(out string name)
            {
                name = Name;
            }

            public void OpenStore(out IStore store)
            {
                store = Store;
            }

            public void CanBeDeleted(out bool canBeDeleted)
            {
                canBeDeleted = Id != DefaultProfileId;
            }

            public void CanBeReset(out bool canBeReset)
            {
                canBeReset = true;
            }

            public void Reset()
            {
                Store.Reset();
                Notify(client => client.ProfileChanged(Id));
            }
        }

        internal class Application : IApplication
        {
            readonly Guid _id;
            internal readonly string Name;
            readonly Store _store;
            internal Profile Profile;

            internal Application(Guid id, string name, Profile profile)
            {
                _id = id;
                Name = name;
                Profile = profile;
                _store = new Store(Setting.Of(EIxreRixSettingSource.eIxreRixSettingSourceApplication),
                    value => Notify(client => client.ApplicationSettingChanged(id, value)));
            }

            public void GetId(out Guid id)
            {
                id = _id;
            }

            public void OpenStore(out IStore store)
            {
                store = _store;
            }

            public void GetProfile(out IProfile profile)
            {
                profile = Profile;
            }

            /// <summary>
            /// A profile that is not the engine's, null included, is ignored.
            /// </summary>
            public void SetProfile(IProfile profile)
            {
                Profile assigned = profile as Profile;
                if (assigned == null)
                {
                    return;
                }
                Profile = assigned;
                Notify(client => client.ApplicationChanged(_id));
            }
        }
    }

    /// <summary>
    /// The settings of one store. Every store also serves as the expert API's store.
    /// </summary>
    internal class Store : SytaDexExpert.IStore
    {
        readonly List<Setting> _settings = new List<Setting>();

        /// <summary>
        /// Copies the settings and their values; 'changed' is called with the setting each time a
        /// value is set.
        /// </summary>
        internal Store(IEnumerable<Setting> settings, Action<EIxreRixSetting> changed)
        {
            foreach (Setting setting in settings)
            {
                _settings.Add(new Setting(setting, changed));
            }
        }

        internal IEnumerable<Setting> Settings
        {
            get { return _settings; }
        }

        internal void Reset()
        {
            foreach (Setting setting in _settings)
            {
                setting.Reset();
            }
        }

        public void GetSettingCount(out int count)
        {
            count = _settings.Count;
        }

        public void GetSetting(int index, out ISetting setting)
        {
            setting = _settings[index];
        }

        public void OpenSetting(EIxreRixSetting setting, out ISetting result)
        {
            result = _settings.Find(s => s.Id == setting);
        }
    }

    /// <summary>
    /// A setting and its value. Values are boxed by type: bool, float (number), int (percentage),
    /// string, float[] (real array). Every setting of the stand-in is switched on and of the user
    /// class.
    /// </summary>
    internal class Setting : ISetting
    {
        /// <summary>
        /// What the engine knows, with the defaults and ranges. The speaker positions are degrees,
        /// the defaults those of 7.1.
        /// </summary>
        internal static readonly Setting[] Catalogue =
        {
            Position(EIxreRixSetting.ENS3DSpkSetting_PosFL, 30),
            Position(EIxreRixSetting.ENS3DSpkSetting_PosFR, -30),
            Position(EIxreRixSetting.ENS3DSpkSetting_PosFC, 0),
            Position(EIxreRixSetting.ENS3DSpkSetting_PosSwfr, 0),
            Position(EIxreRixSetting.ENS3DSpkSetting_PosRL, 150),
            Position(EIxreRixSetting.ENS3DSpkSetting_PosRR, -150),
            Position(EIxreRixSetting.ENS3DSpkSetting_PosSL, 90),
            Position(EIxreRixSetting.ENS3DSpkSetting_PosSR, -90),
            new Setting(EIxreRixSetting.eIxreRixSettingSurroundVirtualizer, EIxreRixSettingType.eIxreRixSettingTypeBoolean,
                EIxreRixSettingSource.eIxreRixSettingSourceProfile, EIxreRixSettingDevice.eIxreRixSettingDeviceVirtualSpeaker, true, 0, 1),
            new Setting(EIxreRixSetting.eIxreRixSettingBassBoostLevel, EIxreRixSettingType.eIxreRixSettingTypeNumber,
                EIxreRixSettingSource.eIxreRixSettingSourceProfile, EIxreRixSettingDevice.eIxreRixSettingDeviceSpeaker, 0.5f, 0, 1),
            new Setting(EIxreRixSetting.eIxreRixSettingHeadphoneVolume, EIxreRixSettingType.eIxreRixSettingTypePercentage,
                EIxreRixSettingSource.eIxreRixSettingSourceApplication, EIxreRixSettingDevice.eIxreRixSettingDeviceHeadphone, 80, 0, 100),
            new Setting(EIxreRixSetting.eIxreRixSettingHeadphoneName, EIxreRixSettingType.eIxreRixSettingTypeString,
                EIxreRixSettingSource.eIxreRixSettingSourceOperatingSystem, EIxreRixSettingDevice.eIxreRixSettingDeviceHeadphone, "Headphones", 0, 0),
            new Setting(EIxreRixSetting.eIxreRixSettingEqualizerBands, EIxreRixSettingType.eIxreRixSettingTypeRealArray,
                EIxreRixSettingSource.eIxreRixSettingSourceDevice, EIxreRixSettingDevice.eIxreRixSettingDeviceSpeaker, new float[5], -12, 12)
        };

        internal readonly EIxreRixSetting Id;
        internal readonly EIxreRixSettingSource Source;
        readonly EIxreRixSettingType _type;
        readonly EIxreRixSettingDevice _device;
        readonly object _default;
        readonly float _min;
        readonly float _max;
        readonly Action<EIxreRixSetting> _changed;
        object _value;

        Setting(EIxreRixSetting id, EIxreRixSettingType type, EIxreRixSettingSource source, EIxreRixSettingDevice device, object defaultValue, float min, float max)
        {
            Id = id;
            _type = type;
            Source = source;
            _device = device;
            _default = _value = defaultValue;
            _min = min;
            _max = max;
        }

        internal Setting(Setting from, Action<EIxreRixSetting> changed)
            : this(from.Id, from._type, from.Source, from._device, from._default, from._min, from._max)
        {
            _value = from._value;
            _changed = changed;
        }

        static Setting Position(EIxreRixSetting id, float fDefault)
        {
            return new Setting(id, EIxreRixSettingType.eIxreRixSettingTypeNumber, EIxreRixSettingSource.eIxreRixSettingSourceProfile,
                EIxreRixSettingDevice.eIxreRixSettingDeviceVirtualSpeaker, fDefault, -180, 180);
        }

        internal static Setting[] Of(EIxreRixSettingSource source)
        {
            return Array.FindAll(Catalogue, s => s.Source == source);
        }

        /// <summary>
        /// Values are replaced, never changed in place, so stores may share an array.
        /// </summary>
        void Set(object value)
        {
            _value = value;
            if (_changed != null)
            {
                _changed(Id);
            }
        }

        internal void Reset()
        {
            Set(_default);
        }

        public void GetSetting(out EIxreRixSetting setting) { setting = Id; }
        public void GetType(out EIxreRixSettingType type) { type = _type; }
        public void GetState(out bool state) { state = true; }
        public void GetClass(out EIxreRixSettingClass settingClass) { settingClass = EIxreRixSettingClass.eIxreRixSettingClassUser; }
        public void GetDevice(out EIxreRixSettingDevice device) { device = _device; }

        public void GetBoolSetting(out bool value) { value = (bool)_value; }
        public void SetBoolSetting(bool value) { Set(value); }

        public void GetFloatSetting(out float value) { value = (float)_value; }
        public void SetFloatSetting(float value) { Set(value); }
        public void GetFloatTraits(out float defaultValue, out float min, out float max)
        {
            defaultValue = (float)_default;
            min = _min;
            max = _max;
        }

        public void GetLongSetting(out int value) { value = (int)_value; }
        public void SetLongSetting(int value) { Set(value); }
        public void GetLongTraits(out int defaultValue, out int min, out int max)
        {
            defaultValue = (int)_default;
            min = (int)_min;
            max = (int)_max;
        }

        public void GetStringSetting(out string value) { value = (string)_value; }
        public void SetStringSetting(string value) { Set(value); }
        public void GetStringTraits(out string defaultValue) { defaultValue = (string)_default; }

        public void GetRealArraySetting(out float[] values) { values = (float[])((float[])_value).Clone(); }
        public void SetRealArraySetting(float[] values) { Set(values.Clone()); }
    }

    /// <summary>
    /// The registered clients of one notification source.
    /// </summary>
    internal class ClientList<T>
    {
        readonly List<T> _clients = new List<T>();

        internal void Add(T client)
        {
            lock (_clients)
            {
                _clients.Add(client);
            }
        }

        internal void Remove(T client)
        {
            lock (_clients)
            {
                _clients.Remove(client);
            }
        }

        /// <summary>
        /// Calls each client on a copy of the list, so a client may unregister from its call.
        /// </summary>
        internal void Notify(Action<T> call)
        {
            T[] clients;
            lock (_clients)
            {
                clients = _clients.ToArray();
            }
            foreach (T client in clients)
            {
                call(client);
            }
        }
    }
}
