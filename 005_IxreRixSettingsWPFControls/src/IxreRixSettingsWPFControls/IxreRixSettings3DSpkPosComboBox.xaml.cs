using SytaDex;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace IxreRixSettingsWPFControls {
	/// <summary>
	/// Observable so that the ComboBox bound to it follows any changes to the list.
	/// </summary>
	public class NS3DSpkPosList : System.Collections.ObjectModel.ObservableCollection<NS3DSpkPos> {
		public NS3DSpkPosList()
				: base() {
		}
	}

	[TemplatePart(Name = "PART_IxreRixSettings3DSpkPosComboBox", Type = typeof(ComboBox))]
	public partial class IxreRixSettings3DSpkPosComboBox : SettingsUserControl {
		/// <summary>
		/// Speaker Positions List
		/// </summary>
		private NS3DSpkPosList ns3DSpkPosList;
		/// <summary>
		/// Timer used to delay the notifyUpdate to avoid hardware side some concurrent access
		/// </summary>
		private Timer _delayedNotifyTimer = null;

		/// <summary>
		/// Main constructor
		/// </summary>
		public IxreRixSettings3DSpkPosComboBox() {
			InitializeComponent();
			//Generate list of NS3DSpkPos speakers positions
			ns3DSpkPosList = new NS3DSpkPosList();
			// Preset angles in degrees. Only the display name and the last four values differ
			// between presets; the first four are the same in all three.
			ns3DSpkPosList.Add(new NS3DSpkPos("Balanced", 30, -30, 0, 0, 150, -150, 90, -90));
			ns3DSpkPosList.Add(new NS3DSpkPos("Front-Panned", 30, -30, 0, 0, 110, -110, 60, -60));
			ns3DSpkPosList.Add(new NS3DSpkPos("Rear-Panned", 30, -30, 0, 0, 160, -160, 110, -110));

			NSettingList = new IxreRixSettingEntryList();
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosFL));
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosFR));
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosFC));
			// Unlike the drag panel, this one also follows the subwoofer setting, so that a change
			// to it still triggers a refresh.
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosSwfr));
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosRL));
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosRR));
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosSL));
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosSR));
		}

		/// <summary>
		/// Anything to be done once the control is loaded should go here
		/// </summary>
		/// <param name="sender">Standard XAML events</param>
		/// <param name="e">Standard XAML events</param>
		private void IxreRixSettingsBaseControl_Loaded(object sender, RoutedEventArgs e) {
			try {
				// Items are assigned before the handler is attached, so filling the list triggers
				// no write to the driver.
				PART_IxreRixSettings3DSpkPosComboBox.ItemsSource = ns3DSpkPosList;
				//listen to user to ComboBox changes
				PART_IxreRixSettings3DSpkPosComboBox.SelectionChanged += new SelectionChangedEventHandler(PART_IxreRixSettings3DSpkPosComboBox_SelectionChanged);

				//Initial update
				UpdateComboBox();
			}
			catch (COMException exception) {
				Console.Out.WriteLine("Error ! Not supported settings: " + exception.Message);
			}
		}
		/// <summary>
		/// Event handler when the user selects explicitly one of the combobox fields
		/// </summary>
		/// <param name="sender">Standard XAML events</param>
		/// <param name="e">Standard XAML events</param>
		private void PART_IxreRixSettings3DSpkPosComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			UpdateNS3DSpkPos();
		}

		/// <summary>
		/// Anything to be done when the control has been unloaded should go here
		/// </summary>
		/// <param name="sender">Standard XAML events</param>
		/// <param name="e">Standard XAML events</param>
		private void IxreRixSettingsBaseControl_Unloaded(object sender, RoutedEventArgs e) {
			// Loaded attaches the handler again, so it is removed here.
			PART_IxreRixSettings3DSpkPosComboBox.SelectionChanged -= PART_IxreRixSettings3DSpkPosComboBox_SelectionChanged;
			//Make sure we don't have our timer stil going
			lock (this) {
				// The lock is shared with Notify, so a timer cannot be created or reset while it
				// is being disposed.
				if (_delayedNotifyTimer != null) {
					_delayedNotifyTimer.Change(Timeout.Infinite, Timeout.Infinite);
					_delayedNotifyTimer.Dispose();
					_delayedNotifyTimer = null;
				}
			}
		}


		/// <summary>
		/// Sets NS3DSpkPos to the device
		/// </summary>
		private void UpdateNS3DSpkPos() {
			//Only do it if we have User Focus
			if (SettingsHandler.IsMuted) return;

			//Tell device to update with selected NS3DSpkPos
			NS3DSpkPos ns3DSpkPos = (NS3DSpkPos)PART_IxreRixSettings3DSpkPosComboBox.SelectedItem;
			// SelectedItem is null when UpdateComboBox clears the selection because no preset
			// matches the driver.
			if (ns3DSpkPos == null)
				return;

			// Every setting in the chosen preset is written to the driver.
			ns3DSpkPos.SetSettings(SettingsHandler);
		}

		/// <summary>
		/// Updates the combo box to show the actual NS3DSpkPos
		/// </summary>
		private void UpdateComboBox() {
			//Only if we have our ns3DSpkPosList ready
			if (ns3DSpkPosList == null) {
				return;
			}
			// BeginInvoke is needed because this also runs from the timer callback on a
			// thread-pool thread.
			this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {

				// While muted, the SelectionChanged raised by setting SelectedItem returns early
				// in UpdateNS3DSpkPos, so the driver is not written again. A failed driver read
				// still unmutes, so later user selections are written.
				SettingsHandler.IsMuted = true;
				try {
					bool isNotFound = true;
					//Select the right NS3DSpkPos
					foreach (NS3DSpkPos ns3DSpkPos in ns3DSpkPosList) {
						// If more than one preset matches the driver, the last one in the list is
						// selected.
						if (ns3DSpkPos.IsNS3DSpkPosSelected(SettingsHandler)) {
							PART_IxreRixSettings3DSpkPosComboBox.SelectedItem = ns3DSpkPos;
							isNotFound = false;
						}
					}

					if (isNotFound) {
						// No match found - remove selection
						PART_IxreRixSettings3DSpkPosComboBox.SelectedItem = null;
					}
				}
				catch (COMException exception) {
					Console.Out.WriteLine("Error ! Not supported settings: " + exception.Message);
				}
				finally {
					SettingsHandler.IsMuted = false;
				}
			}));
		}

		/// <summary>
		/// Update software (UI) widget after a delay to avoid ping-pong effect between the UI and the hardware side regarding settings
		/// </summary>
		/// <param name="nullObject">unused variable</param>
		public void DelayedNotify(object nullObject) {
			UpdateComboBox();
		}
		/// <summary>
		/// We have been notified of change however we don't want to change while the user is busy (to prevent loop between hardware and software) - we only update on change of focus
		/// </summary>
		/// <param name="eSetting">Identification of the setting that has been updated</param>
		public override void Notify(EIxreRixSetting eSetting) {
			lock (this) {
				// This is a debounce. Each notification restarts the 200 ms wait, so a burst of
				// changes to all eight positions leads to a single refresh 200 ms after the last
				// one. The timer is kept after it fires and is reused by later notifications.
				if (_delayedNotifyTimer == null) {
					//It's time to update but we want to give the UI some time before, just in case other settings still chnage to avoid concurrent access
					_delayedNotifyTimer = new Timer(DelayedNotify, null, 200, Timeout.Infinite);//will call DelayedNotify in 200ms
				}
				else {
					//A delayed update has already been scheduled, so re-set a delay
					_delayedNotifyTimer.Change(200, Timeout.Infinite);
				}
			}
		}
		/// <summary>
		/// Do everything required when the template gets applied
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate(); // Standard UI stuff

			ComboBox tmpPART_IxreRixSettings3DSpkPosComboBox = GetTemplateChild("PART_IxreRixSettings3DSpkPosComboBox") as ComboBox;//who cares if it's null
			if (tmpPART_IxreRixSettings3DSpkPosComboBox != null) {
				PART_IxreRixSettings3DSpkPosComboBox = tmpPART_IxreRixSettings3DSpkPosComboBox;
			}
			tmpPART_IxreRixSettings3DSpkPosComboBox = null;
		}
	}
}
