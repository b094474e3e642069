using SytaDex;
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxreRixSettingsWPFControls
{
	/// <summary>
	/// Base of the controls bound to engine settings: one setting (NSetting), or a list
	/// (NSettingList) while NSetting is undefined. The SettingsHandler is initialized on Loaded and
	/// uninitialized on Unloaded, before the derived controls' own handlers of those events run.
	/// </summary>
	public class SettingsUserControl : UserControl
	{
		/// <summary>
		/// The engine's default profile.
		/// </summary>
		public static readonly Guid DefaultProfileId = new Guid("cb20036f-c569-4860-b58f-c6b50de8f834");

		public static readonly DependencyProperty NSettingProperty =
			DependencyProperty.Register("NSetting",
										typeof(EIxreRixSetting),
										typeof(SettingsUserControl),
										new PropertyMetadata(EIxreRixSetting.eIxreRixSettingUndefined));
		/// <summary>
		/// The profile whose store a profile setting is read from; a change reopens the settings.
		/// </summary>
		public static readonly DependencyProperty NSProfileIdProperty =
			DependencyProperty.Register("NSProfileId",
										typeof(Guid),
										typeof(SettingsUserControl),
										new PropertyMetadata(DefaultProfileId, OnNSProfileIdChanged));
		/// <summary>
		/// The device whose store a device setting is read from (expert mode only).
		/// </summary>
		public static readonly DependencyProperty NSDeviceIdProperty =
			DependencyProperty.Register("NSDeviceId",
										typeof(Guid),
										typeof(SettingsUserControl),
										new PropertyMetadata(Guid.Empty, OnNSDeviceIdChanged));

		public SettingsUserControl()
			: this(false)
		{
		}

		/// <summary>
		/// In expert mode the handler also reads the stores of the expert API's devices.
		/// </summary>
		public SettingsUserControl(bool bExpertMode)
		{
			SettingsHandler = bExpertMode ? new SettingsHandlerExpert(this) : new SettingsHandler(this);
			this.Loaded += SettingsUserControl_Loaded;
			this.Unloaded += SettingsUserControl_Unloaded;
		}

		public SettingsHandler SettingsHandler { get; private set; }

		public IxreRixSettingEntryList NSettingList { get; set; }

		public EIxreRixSetting NSetting
		{
			get { return (EIxreRixSetting)GetValue(NSettingProperty); }
			set { SetValue(NSettingProperty, value); }
		}

		public Guid NSProfileId
		{
			get { return (Guid)GetValue(NSProfileIdProperty); }
			set { SetValue(NSProfileIdProperty, value); }
		}

		public Guid NSDeviceId
		{
			get { return (Guid)GetValue(NSDeviceIdProperty); }
			set { SetValue(NSDeviceIdProperty, value); }
		}

		/// <summary>
		/// Called on the control's dispatcher when one of its settings has changed.
		/// </summary>
		public virtual void Notify(EIxreRixSetting eSetting)
		{
		}

		private static void OnNSProfileIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SettingsUserControl)d).SettingsHandler.UpdateProfile((Guid)e.NewValue);
		}

		private static void OnNSDeviceIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SettingsUserControl)d).SettingsHandler.UpdateDevice((Guid)e.NewValue);
		}

		private void SettingsUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			SettingsHandler.Initialize();
		}

		private void SettingsUserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			SettingsHandler.Uninitialize();
		}
	}
}
