// Stand-in for the IxreRix engine's expert API (namespace SytaDexExpert): one device, with its own store, in memory.
using System;

namespace SytaDexExpert
{
    /// <summary>
    /// The same values as SytaDex.EIxreRixSetting.
    /// </summary>
    public enum EIxreRixSetting
    {
        eIxreRixSettingUndefined = (int)SytaDex.EIxreRixSetting.eIxreRixSettingUndefined,
        eIxreRixSettingEqualizerBands = (int)SytaDex.EIxreRixSetting.eIxreRixSettingEqualizerBands
    }

    public interface IStore : SytaDex.IStore
    {
    }

    public interface IDevice
    {
        void OpenStore(out IStore ppStore);
    }

    public interface INotificationClient
    {
        void DeviceSettingChanged(Guid deviceId, EIxreRixSetting value);
    }

    public class Control
    {
        /// <summary>
        /// The one device of the stand-in.
        /// </summary>
        static readonly Guid DeviceId = new Guid("666bd79b-dc43-4770-b931-d0f581bfc5a3");

        static readonly SytaDex.ClientList<INotificationClient> s_Clients = new SytaDex.ClientList<INotificationClient>();
        static readonly Device s_Device = new Device();

        /// <summary>
        /// Gives null for an id no device has.
        /// </summary>
        public void OpenDevice(Guid deviceId, ref IDevice device)
        {
            device = deviceId == DeviceId ? s_Device : null;
        }

        public void RegisterNotificationClient(ref INotificationClient client)
        {
            s_Clients.Add(client);
        }

        public void UnregisterNotificationClient(ref INotificationClient client)
        {
            s_Clients.Remove(client);
        }

        class Device : IDevice
        {
            readonly IStore _store = new SytaDex.Store(SytaDex.Setting.Of(SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceDevice),
                value => s_Clients.Notify(client => client.DeviceSettingChanged(DeviceId, (EIxreRixSetting)value)));

            public void OpenStore(out IStore store)
            {
                store = _store;
            }
        }
    }
}
