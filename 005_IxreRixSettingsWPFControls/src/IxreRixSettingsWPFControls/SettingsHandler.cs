/*
 * Keeps a settings user control in sync with one or more settings read from the shared control.
 * Initialize subscribes to change callbacks, resolves the profile and application handles, and
 * opens each setting from the store picked by the first setting's source. Change callbacks that
 * match are held in a dictionary and flushed after a 100 ms timer, each as a Notify on the
 * control's dispatcher. UpdateProfile and UpdateApplication re-resolve the handles and rebuild the
 * setting list, notifying every setting only after Initialize has run.
 */
using SytaDex;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace IxreRixSettingsWPFControls
{
	public class SettingsHandler : IIxreRixSettingsObserver
	{
		protected SettingsUserControl _userControl;
		protected bool _subscribeToNSettingDone;
		/// <summary>
		/// Setting identifiers being watched, taken from the control; null until
		/// UpdateInternalSettings finds a setting or a list.
		/// </summary>
		protected List<EIxreRixSetting> _ENSettingList;
		/// <summary>
		/// Opened setting objects in the same order as _ENSettingList; null when no store could be
		/// opened.
		/// </summary>
		protected List<ISetting> _NSettingList;
		/// <summary>
		/// Set at the end of Initialize; before that, profile and application changes refresh the
		/// handles without notifying the control.
		/// </summary>
		protected bool _loaded;

		public virtual bool IsBlind { get; set; }
		public virtual bool IsMuted { get; set; }

		/// <summary>
		/// Source of the first watched setting; it selects the store in GetStore and the id check
		/// in IsObserving.
		/// </summary>
		public EIxreRixSettingSource ENSettingSource = EIxreRixSettingSource.eIxreRixSettingSourceUnknown;
		private Guid _NSProfileGUID = Guid.Empty;
		private string _NSApplicationName = "Default";
		private Guid _NSApplicationGUID = Guid.Empty;
		private IProfile _NSProfile = null;
		private IApplication _NSApplication = null;

		public SettingsHandler(SettingsUserControl userControl)
		{
			IsBlind = false;
			IsMuted = false;
			_userControl = userControl;
			// The profile id starts from the shared default; UpdateInternalProfile falls back to
			// the default profile if this id fails to open.
			_NSProfileGUID = SettingsUserControl.DefaultProfileId;
		}
		public ISetting NSSetting
		{
			get
			{
				// Returns the first opened setting, or null when the list was never built or is
				// empty.
				if (_NSettingList == null)
					return null;

				if (_NSettingList.Count == 0)
					return null;

				return _NSettingList[0];
			} 
		}
		public List<ISetting> NSSettingList
		{
			get
			{
				return _NSettingList;
			}
		}
		public IProfile NSProfile
		{
			get
			{
				return _NSProfile;
			}
		}
		public IApplication NSApplication
		{
			get
			{
				return _NSApplication;
			}
		}

		public virtual void Initialize()
		{
			// Subscribing comes first so _subscribeToNSettingDone tells Uninitialize whether there
			// is anything to unsubscribe.
			IxreRixSettingsControl.s_IxreRixSettingsObserverHandler.Subscribe(this);
			_subscribeToNSettingDone = true;

			// The profile and application handles must be resolved before UpdateInternalSettings,
			// because GetStore reads them.
			UpdateInternalProfile();
			UpdateInternalApplication();
			UpdateInternalSettings();
			
			_settingChangedDataDict = new Dictionary<EIxreRixSetting, SettingChangedData>();
			// A due time of Timeout.Infinite keeps the timer idle until SettingChanged arms it;
			// the period of 0 makes it fire once per arming.
			_settingChangedTimer = new Timer(OnSettingChangedTimer, null,  Timeout.Infinite,  0);

			_loaded = true;
		}

		public virtual void Uninitialize()
		{
			// When Initialize was never called, the flag is false and the timer is null, so both
			// branches are skipped.
			if (_subscribeToNSettingDone)
			{
				IxreRixSettingsControl.s_IxreRixSettingsObserverHandler.Unsubscribe(this);
			}
			if(_settingChangedTimer != null)
			{
				// Runs the callback once here, so pending notifications are dispatched before
				// disposal.
				OnSettingChangedTimer(null);
				_settingChangedTimer.Dispose();
				_settingChangedTimer = null;
			}
		}

		#region IxreRix API Callback - Lightweight implementation
		/// <summary>
		/// One pending change; a newer change for the same setting replaces the older one in the
		/// dictionary.
		/// </summary>
		private struct SettingChangedData
		{
			public EIxreRixSetting eSetting;
			public Guid? appId;
			public Guid? profileId;
		}
		private Timer _settingChangedTimer;
		private Dictionary<EIxreRixSetting, SettingChangedData> _settingChangedDataDict;

		/// <summary>
		/// Runs on a thread-pool thread when the timer fires; each pending setting is posted to the
		/// UI thread at DataBind priority, then the dictionary is emptied under the same lock.
		/// </summary>
		private void OnSettingChangedTimer(object state)
		{
			lock(_settingChangedDataDict)
			{
				foreach(var pair in _settingChangedDataDict)
				{
					// The struct is copied into a variable scoped to this iteration, so each
					// posted action notifies its own setting.
					var data = pair.Value;
					_userControl.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
					{
						// IsMuted is true only while Notify runs, and lock(this) keeps two posted
						// notifications from overlapping that window.
						lock(this)
						{
							IsMuted = true;
							_userControl.Notify(data.eSetting);
							IsMuted = false;
						}
					}));
				}
				_settingChangedDataDict.Clear();
			}
		}

		#endregion


		#region Mute/Unmute

		/// <summary>
		/// Opens the profile by the stored id; if that fails, the default profile is opened and its
		/// id recorded, and if both fail the id becomes Guid.Empty.
		/// </summary>
		private void UpdateInternalProfile()
		{
			_NSProfile = null;
			IxreRixSettingsControl.s_IxreRixSettings.OpenProfile(_NSProfileGUID,out _NSProfile);
			if (_NSProfile == null)
			{
				IxreRixSettingsControl.s_IxreRixSettings.OpenDefaultProfile(out _NSProfile);
				if (_NSProfile != null)
				{
					_NSProfile.GetId (out _NSProfileGUID);
				}
				else
				{
					_NSProfileGUID = Guid.Empty;
				}
			}
		}

		/// <summary>
		/// The handles and the setting list are rebuilt before the early return, so a call made
		/// before Initialize still takes effect once Initialize runs.
		/// </summary>
		public void UpdateProfile(Guid profileId)
		{
			_NSProfileGUID = profileId;
			_NSProfile = null;
			UpdateInternalProfile ();
			UpdateInternalSettings ();
			if (_loaded == false) return;
			NotifyAllSettings ();
		}

		/// <summary>
		/// Opens the application by name and falls back to the default application; the requested
		/// name is kept after a successful fallback and is reset to "Default" only when both opens
		/// fail.
		/// </summary>
		private void UpdateInternalApplication()
		{
			IxreRixSettingsControl.s_IxreRixSettings.OpenApplication(_NSApplicationName, out _NSApplication);
			if (_NSApplication != null)
			{
				_NSApplication.GetId(out _NSApplicationGUID);
			}
			else
			{
				IxreRixSettingsControl.s_IxreRixSettings.OpenDefaultApplication(out _NSApplication);
				if (_NSApplication != null)
				{
					_NSApplication.GetId (out _NSApplicationGUID);
				}
				else
				{
					_NSApplicationName = "Default";
					_NSApplicationGUID = Guid.Empty;
				}
			}
		}

		public void UpdateApplication(string applicationName)
		{
			_NSApplicationName = applicationName;
			_NSApplication = null;
			UpdateInternalApplication(); 
			UpdateInternalSettings ();
			if (_loaded == false) return;
			NotifyAllSettings ();
		}

		public virtual void UpdateDevice(Guid deviceId)
		{
		}

		/// <summary>
		/// A single NSetting on the control takes precedence over NSettingList; with neither, both
		/// lists stay null, so IsObserving returns false and NotifyAllSettings does nothing.
		/// </summary>
		public void UpdateInternalSettings()
		{
			_ENSettingList = null;
			_NSettingList = null;

			if (_userControl.NSetting != EIxreRixSetting.eIxreRixSettingUndefined)
			{
				_ENSettingList = new List<EIxreRixSetting>() { _userControl.NSetting };
			}
			else if (_userControl.NSettingList != null)
			{
				_ENSettingList = new List<EIxreRixSetting>();
				foreach (var entry in _userControl.NSettingList)
				{
					_ENSettingList.Add (entry.NSetting);
				}
			}
			else
			{
				return;
			}
			// Only the first setting's source is read, so every setting in the list is opened from
			// that one store.
			IxreRixSettingsControl.s_IxreRixSettings.GetSettingSource(_ENSettingList[0], out ENSettingSource);

			var store = GetStore();
			if (store != null)
			{
				_NSettingList = new List<ISetting>();
				foreach (var eSetting in _ENSettingList)
				{
					ISetting setting = null;
					// The result is added even when it is null, which keeps positions aligned with
					// _ENSettingList.
					store.OpenSetting(eSetting, out setting);
					_NSettingList.Add(setting);
				}
			}
		}

		/// <summary>
		/// Application and profile sources fall back to the default handle when none is open;
		/// Device and Unknown reach the default branch and throw unless a subclass overrides this
		/// method.
		/// </summary>
		protected virtual IStore GetStore()
		{
			IStore result = null;

			switch (ENSettingSource)
			{
				case EIxreRixSettingSource.eIxreRixSettingSourceOperatingSystem:
					IxreRixSettingsControl.s_IxreRixSettings.OpenStore(out result);
					break;
				case EIxreRixSettingSource.eIxreRixSettingSourceApplication:
					if (_NSApplication != null)
					{
						_NSApplication.OpenStore(out result);
					}
					else
					{
						IApplication defaultApplication;
						IxreRixSettingsControl.s_IxreRixSettings.OpenDefaultApplication(out defaultApplication);
						defaultApplication.OpenStore(out result);
					}
					break;
				case EIxreRixSettingSource.eIxreRixSettingSourceProfile:
					if (_NSProfile != null)
					{
						_NSProfile.OpenStore(out result);
					}
					else
					{
						IProfile defaultProfile;
						IxreRixSettingsControl.s_IxreRixSettings.OpenDefaultProfile(out defaultProfile);
						defaultProfile.OpenStore(out result);
					}
					break;
				default:
					throw new Exception("Type of Setting not managed");
			}

			return result;
		}

		protected void NotifyAllSettings()
		{
			// The null check is on the opened list but the loop walks the identifiers;
			// notifications are sent synchronously and only while the control is loaded.
			if (_NSettingList == null)
				return;

			foreach (var setting in _ENSettingList)
			{
				if (_userControl.IsLoaded)
				{
					_userControl.Notify(setting);
				}
			}
		}

		/// <summary>
		/// Debounces callbacks: each matching call overwrites the entry for its setting and pushes
		/// the timer back to 100 ms, so a burst of changes to setting A within 100 ms yields one
		/// Notify(A), carrying the last ids.
		/// </summary>
		public void SettingChanged(EIxreRixSetting value, Guid? appId, Guid? profileId)
		{
			if (IsObserving(value, appId, profileId))
			{
				lock (_settingChangedDataDict)
				{
					_settingChangedDataDict[value] = new SettingChangedData() {eSetting = value, appId = appId, profileId = profileId};
					_settingChangedTimer.Change(100, Timeout.Infinite);
				}
			}
		}

		public void StreamListChanged()
		{
		}

		/// <summary>
		/// A change counts only when the lists are built, the setting is watched, and the ids match
		/// the source; for example, under a Profile source a call carrying a null profileId never
		/// equals the stored Guid and is ignored.
		/// </summary>
		public virtual bool IsObserving(EIxreRixSetting eSetting, Guid? appId, Guid? profileId)
		{
			if (_NSettingList == null || _ENSettingList == null)	return false;
			if (_ENSettingList.Contains(eSetting) == false)			return false;

			switch (this.ENSettingSource)
			{
				case EIxreRixSettingSource.eIxreRixSettingSourceApplication:
					if (appId != this._NSApplicationGUID)			return false;
					break;
				case EIxreRixSettingSource.eIxreRixSettingSourceProfile:
					if (profileId != this._NSProfileGUID)			return false;
					break;
				// Device-sourced settings are never observed here, and an Unknown source throws.
				case EIxreRixSettingSource.eIxreRixSettingSourceDevice:
					return false;
				case EIxreRixSettingSource.eIxreRixSettingSourceOperatingSystem:
					break;
				default:
					throw new Exception("Type of Setting not managed");
			}

			return true;
		}
		#endregion
	}
}
