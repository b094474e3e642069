using SytaDex;
using System;
using System.Collections.Generic;

namespace IxreRixSettingsWPFControls
{
	/// <summary>
	/// The observers of one engine notification source. The handler is the engine's notification
	/// client only while it has observers.
	/// </summary>
	public abstract class IxreRixSettingsObserverHandlerBase<TObserver>
	{
		private readonly List<TObserver> _observers = new List<TObserver>();

		public void Subscribe(TObserver observer)
		{
			lock (_observers)
			{
				if (_observers.Count == 0)
				{
					Register();
				}
				_observers.Add(observer);
			}
		}

		public void Unsubscribe(TObserver observer)
		{
			lock (_observers)
			{
				if (_observers.Remove(observer) && _observers.Count == 0)
				{
					Unregister();
				}
			}
		}

		/// <summary>
		/// A copy, so an observer may unsubscribe while it is called.
		/// </summary>
		protected TObserver[] Observers
		{
			get
			{
				lock (_observers)
				{
					return _observers.ToArray();
				}
			}
		}

		protected abstract void Register();
		protected abstract void Unregister();
	}

	/// <summary>
	/// Hands the engine's setting changes to the subscribed handlers that are not blind: with the
	/// application's id for an application's setting, the profile's for a profile's, neither for a
	/// global one.
	/// </summary>
	public class IxreRixSettingsObserverHandler : IxreRixSettingsObserverHandlerBase<IIxreRixSettingsObserver>, INotificationClient
	{
		protected override void Register()
		{
			INotificationClient client = this;
			IxreRixSettingsControl.s_IxreRixSettings.RegisterNotificationClient(ref client);
		}

		protected override void Unregister()
		{
			INotificationClient client = this;
			IxreRixSettingsControl.s_IxreRixSettings.UnregisterNotificationClient(ref client);
		}

		private void SettingChanged(EIxreRixSetting value, Guid? appId, Guid? profileId)
		{
			foreach (IIxreRixSettingsObserver observer in Observers)
			{
				if (!observer.IsBlind)
				{
					observer.SettingChanged(value, appId, profileId);
				}
			}
		}

		private void StreamListChanged()
		{
			foreach (IIxreRixSettingsObserver observer in Observers)
			{
				observer.StreamListChanged();
			}
		}

		public void GlobalSettingChanged(EIxreRixSetting value)
		{
			SettingChanged(value, null, null);
		}

		public void ApplicationSettingChanged(Guid appId, EIxreRixSetting value)
		{
			SettingChanged(value, appId, null);
		}

		public void ProfileSettingChanged(Guid profileId, EIxreRixSetting value)
		{
			SettingChanged(value, null, profileId);
		}

		public void GlobalStreamListChanged()
		{
			StreamListChanged();
		}

		public void ApplicationStreamListChanged(Guid appId)
		{
			StreamListChanged();
		}

		public void ApplicationAdded(Guid appId)
		{
		}

		public void ApplicationRemoved(Guid appId)
		{
		}

		public void ApplicationChanged(Guid appId)
		{
		}

		public void ProfileAdded(Guid profileId)
		{
		}

		public void ProfileRemoved(Guid profileId)
		{
		}

		public void ProfileChanged(Guid profileId)
		{
		}
	}
}
