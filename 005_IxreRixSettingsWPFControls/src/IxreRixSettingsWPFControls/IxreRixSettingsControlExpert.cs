using System;

namespace IxreRixSettingsWPFControls
{
	/// <summary>
	/// Expert engine control and its observer handler, created on first access and then shared,
	/// like IxreRixSettingsControl.
	/// </summary>
	public static class IxreRixSettingsControlExpert
	{
		static SytaDexExpert.Control _s_IxreRixSettings;
		public static SytaDexExpert.Control s_IxreRixSettings
		{
			get
			{
				if (_s_IxreRixSettings == null)
				{
					_s_IxreRixSettings = new SytaDexExpert.Control();
				}
				return _s_IxreRixSettings;
			}
		}

		static IxreRixSettingsObserverHandlerExpert _s_IxreRixSettingsObserverHandler;
		public static IxreRixSettingsObserverHandlerExpert s_IxreRixSettingsObserverHandler
		{
			get
			{
				if (_s_IxreRixSettingsObserverHandler == null)
				{
					_s_IxreRixSettingsObserverHandler = new IxreRixSettingsObserverHandlerExpert();
				}
				return _s_IxreRixSettingsObserverHandler;
			}
		}
	}

	/// <summary>
	/// Hands the expert engine's device setting changes to the subscribed handlers that are not
	/// blind.
	/// </summary>
	public class IxreRixSettingsObserverHandlerExpert : IxreRixSettingsObserverHandlerBase<IIxreRixSettingsObserverExpert>, SytaDexExpert.INotificationClient
	{
		protected override void Register()
		{
			SytaDexExpert.INotificationClient client = this;
			IxreRixSettingsControlExpert.s_IxreRixSettings.RegisterNotificationClient(ref client);
		}

		protected override void Unregister()
		{
			SytaDexExpert.INotificationClient client = this;
			IxreRixSettingsControlExpert.s_IxreRixSettings.UnregisterNotificationClient(ref client);
		}

		public void DeviceSettingChanged(Guid deviceId, SytaDexExpert.EIxreRixSetting value)
		{
			foreach (IIxreRixSettingsObserverExpert observer in Observers)
			{
				if (!observer.IsBlind)
				{
					observer.SettingChanged(value, deviceId);
				}
			}
		}
	}
}
