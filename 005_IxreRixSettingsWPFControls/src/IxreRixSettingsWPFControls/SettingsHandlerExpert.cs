using SytaDex;
using System;
using System.Windows.Threading;

namespace IxreRixSettingsWPFControls
{
	/// <summary>
	/// Handler of a control built in expert mode: besides the stores of SettingsHandler it reads
	/// the store of the device given by the control's NSDeviceId.
	/// </summary>
	public class SettingsHandlerExpert : SettingsHandler, IIxreRixSettingsObserverExpert
	{
		private Guid _NSDeviceGUID = Guid.Empty;
		private SytaDexExpert.IDevice _NSDevice = null;

		public SettingsHandlerExpert(SettingsUserControl userControl)
			: base(userControl)
		{
		}

		public override void Initialize()
		{
			IxreRixSettingsControlExpert.s_IxreRixSettingsObserverHandler.Subscribe(this);
			base.Initialize();
		}

		public override void Uninitialize()
		{
			IxreRixSettingsControlExpert.s_IxreRixSettingsObserverHandler.Unsubscribe(this);
			base.Uninitialize();
		}

		/// <summary>
		/// Opens the device and reopens the settings; a device that does not open leaves device
		/// settings without a store.
		/// </summary>
		public override void UpdateDevice(Guid deviceId)
		{
			_NSDeviceGUID = deviceId;
			_NSDevice = null;
			IxreRixSettingsControlExpert.s_IxreRixSettings.OpenDevice(deviceId, ref _NSDevice);
			UpdateInternalSettings();
			if (_loaded == false) return;
			NotifyAllSettings();
		}

		protected override IStore GetStore()
		{
			if (ENSettingSource != EIxreRixSettingSource.eIxreRixSettingSourceDevice)
			{
				return base.GetStore();
			}
			SytaDexExpert.IStore store = null;
			if (_NSDevice != null)
			{
				_NSDevice.OpenStore(out store);
			}
			return store;
		}

		/// <summary>
		/// A change of one of this handler's settings on its device reaches the control's Notify
		/// on the control's dispatcher, muted like the changes SettingsHandler passes on.
		/// </summary>
		public void SettingChanged(SytaDexExpert.EIxreRixSetting eSetting, Guid? deviceId)
		{
			EIxreRixSetting setting = (EIxreRixSetting)eSetting;
			if (ENSettingSource != EIxreRixSettingSource.eIxreRixSettingSourceDevice
				|| deviceId != _NSDeviceGUID
				|| _ENSettingList == null || _ENSettingList.Contains(setting) == false)
			{
				return;
			}
			_userControl.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
			{
				lock (this)
				{
					IsMuted = true;
					_userControl.Notify(setting);
					IsMuted = false;
				}
			}));
		}
	}
}
