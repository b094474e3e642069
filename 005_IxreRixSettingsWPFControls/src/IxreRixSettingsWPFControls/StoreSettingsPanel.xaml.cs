/*
 * Builds one row per setting found in a chosen store: the operating system store, an application,
 * a profile or a device. Each dependency property change reopens the matching handle or rereads
 * the source, then clears and refills PART_StoreSettingsPanel. Only enabled user settings for
 * headphone, speaker or virtual speaker devices, optionally narrowed by NSTarget, get a row. Each
 * row pairs a label holding the setting name with an editor control that receives the setting id
 * and, for profile or device stores, the matching id. The Loaded handler opens every handle and
 * then builds the rows.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace IxreRixSettingsWPFControls
{
	[TemplatePart(Name ="PART_StoreSettingsPanel", Type=typeof(StackPanel))]
	public partial class StoreSettingsPanel: UserControl
	{
		public StoreSettingsPanel()
		{
			this.InitializeComponent();
		}

		private static void OnNSettingSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((StoreSettingsPanel)d).UpdateInternalSettings();
		}

		/// <summary>
		/// Returns the value unchanged, so the source is never adjusted.
		/// </summary>
		private static object CoerceSettingSource(DependencyObject d, object value)
		{
			return value;
		}

		/// <summary>
		/// Null passes, and any of the five listed members passes; any other value cast to the enum
		/// fails, and WPF then rejects the SetValue with an ArgumentException.
		/// </summary>
		private static bool IsValidNSettingSource(object value)
		{
			if (value == null)
			{
				return true;
			}
			switch ((SytaDex.EIxreRixSettingSource)value)
			{
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceOperatingSystem:
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceProfile:
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceApplication:
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceDevice:
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceUnknown:
					return true;
			}
			return false;
		}

		public static readonly DependencyProperty NSettingSourceProperty =
			DependencyProperty.Register("NSettingSource",
										typeof(SytaDex.EIxreRixSettingSource),
										typeof(StoreSettingsPanel),
										new PropertyMetadata(SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceUnknown,
															 new PropertyChangedCallback(OnNSettingSourceChanged),
															 new CoerceValueCallback (CoerceSettingSource)),
										new ValidateValueCallback(IsValidNSettingSource)
										);
		public SytaDex.EIxreRixSettingSource NSettingSource
		{
			get { return (SytaDex.EIxreRixSettingSource)GetValue(NSettingSourceProperty); }
			set { SetValue(NSettingSourceProperty, value); }
		}

		/// <summary>
		/// e.NewValue is the value after CoerceNSProfileId, so a forced Guid.Empty is what gets
		/// opened.
		/// </summary>
		private static void OnNSProfileIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((StoreSettingsPanel)d).UpdateProfileData((Guid)e.NewValue);
		}

		/// <summary>
		/// Reads the cached _ENSettingSource rather than NSettingSource; that field is refreshed
		/// only inside UpdateInternalSettings, and this callback runs again only when the id is set
		/// or re-coerced.
		/// </summary>
		private static object CoerceNSProfileId(DependencyObject d, object value)
		{
			var panel = (StoreSettingsPanel)d;
			// For example, with an Application source any profile id is forced to Guid.Empty; with
			// Profile or Unknown it is kept.
			if (panel._ENSettingSource != SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceProfile
				&& panel._ENSettingSource != SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceUnknown)
			{
				return Guid.Empty;
			}

			return value;
		}

		public static readonly DependencyProperty NSProfileIdProperty =
			DependencyProperty.Register("NSProfileId",
										typeof(Guid),
										typeof(StoreSettingsPanel),
										new FrameworkPropertyMetadata(SettingsUserControl.DefaultProfileId,
																	  new PropertyChangedCallback (OnNSProfileIdChanged),
																	  new CoerceValueCallback(CoerceNSProfileId))
										);
		public Guid NSProfileId
		{
			get { return (Guid)GetValue(NSProfileIdProperty); }
			set { SetValue(NSProfileIdProperty, value); }
		}

		/// <summary>
		/// NSTarget has no coercion; a change simply rebuilds the rows with the new device filter.
		/// </summary>
		private static void OnNSTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((StoreSettingsPanel)d).UpdateInternalSettings();
		}

		public static readonly DependencyProperty NSTargetProperty =
			DependencyProperty.Register("NSTarget",
										typeof(SytaDex.EIxreRixSettingDevice),
				typeof(StoreSettingsPanel),
										new PropertyMetadata(SytaDex.EIxreRixSettingDevice.eIxreRixSettingDeviceUndefined,
															 new PropertyChangedCallback (OnNSTargetChanged)
															 )
										);
		public SytaDex.EIxreRixSettingDevice NSTarget
		{
			get { return (SytaDex.EIxreRixSettingDevice)GetValue(NSTargetProperty); }
			set { SetValue(NSTargetProperty, value); }
		}

		private static void OnNSApplicationNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((StoreSettingsPanel)d).OnApplicationChanged((string)e.NewValue);
		}

		/// <summary>
		/// Any source other than Application or Unknown forces the name to "Default".
		/// </summary>
		private static object CoerceNSApplicationName(DependencyObject d, object value)
		{
			var panel = (StoreSettingsPanel)d;
			if (panel._ENSettingSource != SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceApplication
				&& panel._ENSettingSource != SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceUnknown)
			{
				return "Default";
			}
			return value;
		}

		public static readonly DependencyProperty NSApplicationNameProperty =
			DependencyProperty.Register("NSApplicationName",
										typeof(string),
				typeof(StoreSettingsPanel),
										new FrameworkPropertyMetadata("Default",
																	  new PropertyChangedCallback (OnNSApplicationNameChanged),
																	  new CoerceValueCallback (CoerceNSApplicationName)
																	  )
										);
		public string NSApplicationName
		{
			get { return (string)GetValue(NSApplicationNameProperty); }
			set { SetValue(NSApplicationNameProperty, value); }
		}

		private static void OnNSDeviceIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((StoreSettingsPanel)d).UpdateDeviceData((Guid)e.NewValue);
		}

		/// <summary>
		/// Any source other than Device or Unknown forces the id to Guid.Empty.
		/// </summary>
		private static object CoerceNSDeviceId(DependencyObject d, object value)
		{
			var panel = (StoreSettingsPanel)d;
			if (panel._ENSettingSource != SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceDevice
				&& panel._ENSettingSource != SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceUnknown)
			{
				return Guid.Empty;
			}

			return value;
		}

		public static readonly DependencyProperty NSDeviceIdProperty =
			DependencyProperty.Register("NSDeviceId",
										typeof(Guid),
				typeof(StoreSettingsPanel),
										new FrameworkPropertyMetadata(Guid.Empty,
																	  new PropertyChangedCallback (OnNSDeviceIdChanged),
																	  new CoerceValueCallback (CoerceNSDeviceId)
																	  )
										);
		public Guid NSDeviceId
		{
			get { return (Guid)GetValue(NSDeviceIdProperty); }
			set { SetValue(NSDeviceIdProperty, value); }
		}

		/// <summary>
		/// Snapshot of NSettingSource taken at each rebuild; the coercion callbacks, GetStore and
		/// SetSettingToUserControl all read it.
		/// </summary>
		private SytaDex.EIxreRixSettingSource _ENSettingSource = SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceUnknown;
		private string _NSApplicationName = "Default";
		private Guid _NSProfileGUID = Guid.Empty;
		private Guid _NSDeviceGUID = Guid.Empty;
		private SytaDex.IApplication _NSApplication = null;
		private SytaDex.IProfile _NSProfile = null;
		private SytaDexExpert.IDevice _NSDevice = null;

		/// <summary>
		/// Device, profile and application handles are opened before the list is built so GetStore
		/// can find them. Each of those calls rebuilds the list as well, so loading builds it up to
		/// four times. A NSApplicationName change opens the application again.
		/// </summary>
		private void IxreRixSettingsBaseControl_Loaded(object sender, RoutedEventArgs e)
		{
			UpdateDeviceData(NSDeviceId);
			UpdateProfileData(NSProfileId);
			OnApplicationChanged(NSApplicationName);
			UpdateInternalSettings();
		}

		/// <summary>
		/// Nothing is released on unload, so the handles and rows remain for the next load.
		/// </summary>
		private void IxreRixSettingsBaseControl_Unloaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Unlike the settings handler, no default profile is tried: a failed open leaves the
		/// handle null, and a Profile-source rebuild then finds no store and shows no rows.
		/// </summary>
		private void UpdateProfileData(Guid profileId)
		{
			_NSProfileGUID = profileId;
			_NSProfile = null;
			IxreRixSettingsControl.s_IxreRixSettings.OpenProfile(profileId, out _NSProfile);
			if (_NSProfile == null)
			{
				_NSProfileGUID = Guid.Empty;
			}
			UpdateInternalSettings();
		}

		/// <summary>
		/// A failed open resets only the cached name to "Default"; the handle stays null, and the
		/// dependency property keeps the requested name.
		/// </summary>
		private void OnApplicationChanged(string applicationName)
		{
			_NSApplicationName = applicationName;
			_NSApplication = null;
			IxreRixSettingsControl.s_IxreRixSettings.OpenApplication(applicationName, out _NSApplication);
			if (_NSApplication == null)
			{
				_NSApplicationName = "Default";
			}
			UpdateInternalSettings();
		}

		/// <summary>
		/// The device is opened through the shared expert control; a failed open clears the cached
		/// id, so rows built afterwards get Guid.Empty as their device id.
		/// </summary>
		private void UpdateDeviceData(Guid deviceId)
		{
			_NSDeviceGUID = deviceId;
			_NSDevice = null;
			IxreRixSettingsControlExpert.s_IxreRixSettings.OpenDevice(deviceId, ref _NSDevice);
			if (_NSDevice == null)
			{
				_NSDeviceGUID = Guid.Empty;
			}
			UpdateInternalSettings();
		}

		/// <summary>
		/// Rereads the source, clears the rows and adds one row per setting that passes the
		/// filters; the row order follows the store's index order.
		/// </summary>
		private void UpdateInternalSettings()
		{
			_ENSettingSource = NSettingSource;
			// Returning before the clear keeps whatever rows an earlier rebuild produced.
			if (_ENSettingSource == SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceUnknown)
			{
				return;
			}

			try
			{
				// The previous rows go even when the new store has no settings or
				// cannot be opened.
				PART_StoreSettingsPanel.Children.Clear();

				//Get store from eSettingSource
				var store = GetStore();

				//Browse settings of store
				if (store != null)
				{
					// With a null store or a count of zero, the panel is left empty after the
					// clear.
					int count;
					store.GetSettingCount(out count);
					if (count > 0)
					{
						for (int i = 0; i < count; i++)
						{
							SytaDex.ISetting setting;
							SytaDex.EIxreRixSetting eSetting;
							SytaDex.EIxreRixSettingType type;
							bool state = false;
							store.GetSetting(i, out setting);
							setting.GetSetting(out eSetting);
							setting.GetType(out type);
							setting.GetState(out state);
							SytaDex.EIxreRixSettingClass settingClass;
							setting.GetClass(out settingClass);
							SytaDex.EIxreRixSettingDevice device;
							setting.GetDevice(out device);

							// A disabled setting, or one whose class is not User, gets no row.
							if (state
								&& settingClass == SytaDex.EIxreRixSettingClass.eIxreRixSettingClassUser)
							{
								//Ignore not supported intentions
								if (device == SytaDex.EIxreRixSettingDevice.eIxreRixSettingDeviceHeadphone
									|| device == SytaDex.EIxreRixSettingDevice.eIxreRixSettingDeviceSpeaker
									|| device == SytaDex.EIxreRixSettingDevice.eIxreRixSettingDeviceVirtualSpeaker)
								{
									// Undefined means no device filter; for example, NSTarget set
									// to Speaker skips a Headphone setting.
									if (NSTarget == SytaDex.EIxreRixSettingDevice.eIxreRixSettingDeviceUndefined
										|| device == NSTarget)
									{
										switch (type)
										{
											case SytaDex.EIxreRixSettingType.eIxreRixSettingTypeBoolean:
											case SytaDex.EIxreRixSettingType.eIxreRixSettingTypeNumber:
											case SytaDex.EIxreRixSettingType.eIxreRixSettingTypeString:
											case SytaDex.EIxreRixSettingType.eIxreRixSettingTypePercentage:
											case SytaDex.EIxreRixSettingType.eIxreRixSettingTypeRealArray:
												{
													#region Add Setting
													//Create grid
													var grid = new System.Windows.Controls.Grid();
													// New column definitions default to equal star
													// widths, so the label and the editor each take half
													// the row.
													var c1 = new System.Windows.Controls.ColumnDefinition();
													var c2 = new System.Windows.Controls.ColumnDefinition();
													grid.ColumnDefinitions.Add(c1);
													grid.ColumnDefinitions.Add(c2);

													//Create Label
													System.Windows.Controls.TextBlock label = new System.Windows.Controls.TextBlock();
													// The label shows the enum member name of the
													// setting.
													label.Text = eSetting.ToString();
													label.Width = System.Double.NaN;
													label.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
													grid.Children.Add(label);
													System.Windows.Controls.Grid.SetColumn(label, 0);

													//Create user control
													switch (type)
													{
														// Boolean settings get an on/off control; string,
														// number and percentage settings all share the same
														// text box control.
														case SytaDex.EIxreRixSettingType.eIxreRixSettingTypeBoolean :
															{
																bool tempo = false;
																//Create On/Off Radio Button
																setting.GetBoolSetting(out tempo);
																IxreRixSettingsOnOff nsSetting = new IxreRixSettingsOnOff(true);
																SetSettingToUserControl(nsSetting, eSetting);
																nsSetting.Width = System.Double.NaN;
																nsSetting.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
																grid.Children.Add(nsSetting);
																System.Windows.Controls.Grid.SetColumn(nsSetting, 1);
																break;
															}
														case SytaDex.EIxreRixSettingType.eIxreRixSettingTypeString :
															{
																//Create TextBox
																IxreRixSettingsTextBox nsSetting = new IxreRixSettingsTextBox(true);
																SetSettingToUserControl(nsSetting, eSetting);
																nsSetting.Width = System.Double.NaN;
																nsSetting.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
																grid.Children.Add(nsSetting);
																System.Windows.Controls.Grid.SetColumn(nsSetting, 1);
																break;
															}
														case SytaDex.EIxreRixSettingType.eIxreRixSettingTypeNumber :
															{
																//Create TextBox
																IxreRixSettingsTextBox nsSetting = new IxreRixSettingsTextBox(true);
																SetSettingToUserControl(nsSetting, eSetting);
																nsSetting.Width = System.Double.NaN;
																nsSetting.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
																grid.Children.Add(nsSetting);
																System.Windows.Controls.Grid.SetColumn(nsSetting, 1);
																break;
															}
														case SytaDex.EIxreRixSettingType.eIxreRixSettingTypePercentage :
															{
																//Create TextBox
																IxreRixSettingsTextBox nsSetting = new IxreRixSettingsTextBox(true);
																SetSettingToUserControl(nsSetting, eSetting);
																nsSetting.Width = System.Double.NaN;
																nsSetting.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
																grid.Children.Add(nsSetting);
																System.Windows.Controls.Grid.SetColumn(nsSetting, 1);
																break;
															}
														// The array control keeps its own width; only its
														// alignment is set.
														case SytaDex.EIxreRixSettingType.eIxreRixSettingTypeRealArray :
															{
																//Create ArrayControl
																FloatArrayControl nsSetting = new FloatArrayControl();
																SetSettingToUserControl(nsSetting, eSetting);
																nsSetting.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
																grid.Children.Add(nsSetting);
																System.Windows.Controls.Grid.SetColumn(nsSetting, 1);
																break;
															}
													}
													//Add grid to panel
													PART_StoreSettingsPanel.Children.Add(grid);
													#endregion
													break;
												}
                                        }
									}
								}
							}
						}
					}
				}
			}
			catch (COMException ex)
			{
				// Any COM failure stops the loop, so rows added before it stay and the rest are
				// skipped; the message is written to the console and other exception types
				// propagate.
				System.Console.Out.WriteLine("Error ! Not supported settings: " + ex.Message);
			}
		}

		/// <summary>
		/// Only handles that are already open are used; there is no fallback to a default
		/// application or profile, so a missing handle or an Unknown source yields null.
		/// </summary>
		private SytaDex.IStore GetStore()
		{
			SytaDex.IStore result = null;

			switch (_ENSettingSource)
			{
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceOperatingSystem:
					IxreRixSettingsControl.s_IxreRixSettings.OpenStore(out result);
					break;
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceApplication:
					if (_NSApplication != null)
					{
						_NSApplication.OpenStore(out result);
					}
					break;
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceProfile:
					if (_NSProfile != null)
					{
						_NSProfile.OpenStore(out result);
					}
					break;
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceDevice:
					SytaDexExpert.IStore expertStore = null;
					if (_NSDevice != null)
					{
						_NSDevice.OpenStore(out expertStore);
					}
					// The expert store is cast to the SytaDex interface so the same browsing code
					// can read it.
					result = (SytaDex.IStore)expertStore;
					break;
			}

			return result;
		}

		/// <summary>
		/// Every row gets its setting id; profile rows also get the profile id and device rows the
		/// device id, while application rows get no application name.
		/// </summary>
		private void SetSettingToUserControl(SettingsUserControl nsUserControl, SytaDex.EIxreRixSetting eSetting)
		{
			switch (_ENSettingSource)
			{
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceApplication:
					nsUserControl.NSetting = eSetting;
					break;
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceOperatingSystem:
					nsUserControl.NSetting = eSetting;
					break;
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceProfile:
					nsUserControl.NSetting = eSetting;
					nsUserControl.NSProfileId = _NSProfileGUID;
					break;
				case SytaDex.EIxreRixSettingSource.eIxreRixSettingSourceDevice:
					nsUserControl.NSetting = eSetting;
					nsUserControl.NSDeviceId = _NSDeviceGUID;
					break;
			}
		}

		/// <summary>
		/// Uses the template's StackPanel when the template has one, and otherwise keeps the
		/// existing reference.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			StackPanel part = GetTemplateChild("PART_StoreSettingsPanel") as StackPanel;
			if (part != null)
			{
				PART_StoreSettingsPanel = part;
			}
		}
	}
}
