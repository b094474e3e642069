using SytaDex;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace IxreRixSettingsWPFControls {
	[TemplatePart(Name = "PART_NS3DCanvas", Type = typeof(Canvas))]
	[TemplatePart(Name = "PART_NSSpeakerFL71", Type = typeof(IxreRixSettingsSpeakerButton))]
	[TemplatePart(Name = "PART_NSSpeakerFR71", Type = typeof(IxreRixSettingsSpeakerButton))]
	[TemplatePart(Name = "PART_NSSpeakerFC71", Type = typeof(IxreRixSettingsSpeakerButton))]
	[TemplatePart(Name = "PART_NSSpeakerRL71", Type = typeof(IxreRixSettingsSpeakerButton))]
	[TemplatePart(Name = "PART_NSSpeakerRR71", Type = typeof(IxreRixSettingsSpeakerButton))]
	[TemplatePart(Name = "PART_NSSpeakerSL71", Type = typeof(IxreRixSettingsSpeakerButton))]
	[TemplatePart(Name = "PART_NSSpeakerSR71", Type = typeof(IxreRixSettingsSpeakerButton))]
	public partial class IxreRixSettings3DSpeakersVirtual : SettingsUserControl {
		#region NSSpeakers
		public static readonly DependencyProperty NSSpeakersProperty = DependencyProperty.Register("NSSpeakers", typeof(NSSpeakerList), typeof(IxreRixSettings3DSpeakersVirtual));
		public bool NSSpeakersDraggable {
			get { return (bool)GetValue(NSSpeakersDraggableProperty); }
			set { SetValue(NSSpeakersDraggableProperty, value); }
		}
		#endregion
		#region NSSpeakers
		public NSSpeakerList NSSpeakers {
			get { return (NSSpeakerList)GetValue(NSSpeakersProperty); }
			set { SetValue(NSSpeakersProperty, value); }
		}
		#endregion
		#region NSSpeakersRadius
		public static readonly DependencyProperty NSSpeakersRadiusProperty = DependencyProperty.Register("NSSpeakersRadius", typeof(double), typeof(IxreRixSettings3DSpeakersVirtual));
		public double NSSpeakersRadius {
			get { return (double)GetValue(NSSpeakersRadiusProperty); }
			set { SetValue(NSSpeakersRadiusProperty, value); }
		}
		#endregion
		#region NSSpeakersDraggable
		public static readonly DependencyProperty NSSpeakersDraggableProperty = DependencyProperty.Register("NSSpeakersDraggable", typeof(bool), typeof(IxreRixSettings3DSpeakersVirtual));
		#endregion
		#region MMdeviceID
		public static readonly DependencyProperty MMdeviceIDProperty = DependencyProperty.Register("MMdeviceID", typeof(string), typeof(IxreRixSettings3DSpeakersVirtual));
		/// <summary>
		/// Setting through this property also copies the device id onto every speaker. WPF bindings
		/// and styles call SetValue directly, so a value set that way reaches the speakers only
		/// when Loaded runs.
		/// </summary>
		public string MMDeviceID {
			get { return (string)GetValue(MMdeviceIDProperty); }
			set {
				SetValue(MMdeviceIDProperty, value);
				UpdateSpeakersMMdevice();
			}
		}
		#endregion

		/// <summary>
		/// Logical center of the Canvas
		/// </summary>
		private Point canvasCenter;
		/// <summary>
		/// Keep a status on whether the template has been applied.
		/// </summary>
		private bool IsTemplateApplied;

		/// <summary>
		/// Static, so all instances of this control share one press timestamp. Set on every mouse
		/// down and read by the click handler.
		/// </summary>
		private static int tickCount = 0;

		/// <summary>
		/// Sets the speakers to have the mirror property, i.e. when one speaker is moved the symmetric speaker also moves symmetrically.
		/// </summary>
		public bool Symmetry = false;

		/// <summary>
		/// Main constructor
		/// </summary>
		public IxreRixSettings3DSpeakersVirtual() {
			InitializeComponent();

			IsTemplateApplied = false;

			// One entry per draggable speaker. There is no subwoofer entry, because the subwoofer
			// has no button of its own here.
			NSettingList = new IxreRixSettingEntryList();
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosFL));
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosFR));
			NSettingList.Add(new IxreRixSettingEntry(EIxreRixSetting.ENS3DSpkSetting_PosFC));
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
				if (!IsTemplateApplied) {
					this.ApplyTemplate();
				}

				//Update UI
				PART_NS3DCanvas.Height = NSSpeakersRadius * 2 + 10;
				PART_NS3DCanvas.Width = NSSpeakersRadius * 2 + 10;

				canvasCenter =
				  new Point(PART_NS3DCanvas.Width / 2,
							  PART_NS3DCanvas.Height / 2);

				// With no speaker list supplied, a default 7.1 layout is built. Every id in it
				// must map to a button in getButtonFromSpeaker, or that method throws.
				if (NSSpeakers == null) {
					//Default 7.1 speakers
					NSSpeakers = new NSSpeakerList();
					NSSpeaker spk = new NSSpeaker();
					spk.SpeakerId = ESpeakerId.k_FrontLeft71;
					NSSpeakers.Add(spk);
					spk = new NSSpeaker();
					spk.SpeakerId = ESpeakerId.k_FrontRight71;
					NSSpeakers.Add(spk);
					spk = new NSSpeaker();
					spk.SpeakerId = ESpeakerId.k_Center71;
					NSSpeakers.Add(spk);
					spk = new NSSpeaker();
					spk.SpeakerId = ESpeakerId.k_RearLeft71;
					NSSpeakers.Add(spk);
					spk = new NSSpeaker();
					spk.SpeakerId = ESpeakerId.k_RearRight71;
					NSSpeakers.Add(spk);
					spk = new NSSpeaker();
					spk.SpeakerId = ESpeakerId.k_SideLeft71;
					NSSpeakers.Add(spk);
					spk = new NSSpeaker();
					spk.SpeakerId = ESpeakerId.k_SideRight71;
					NSSpeakers.Add(spk);
				}

				// While muted, UpdateSpeakerAngle only redraws, so positions read from the driver
				// are not written straight back to it.
				this.SettingsHandler.IsMuted = true;

				foreach (NSSpeaker spk in NSSpeakers) {
					IxreRixSettingsSpeakerButton btn = getButtonFromSpeaker(spk);
					spk.NSSpeakerButton = btn;
					btn.Speaker = spk;
					btn.Click += NSSpeaker_Click;
					btn.PreviewMouseDown += NSSpeaker_MouseDown;
					btn.PreviewMouseUp += NSSpeaker_MouseUp;
					btn.PreviewMouseMove += NSSpeaker_MouseMove;
					//Dynamic tooltip for axamine a 3D speaker location
					btn.ToolTip = spk.NSSpkTooltip;
					spk.MMDeviceId = MMDeviceID;

					//Match corresponding NS setting
					float ang = 0;
					// If no setting matches the speaker, ang stays 0 and the speaker is drawn
					// straight ahead.
					foreach (ISetting setting in this.SettingsHandler.NSSettingList) {
						EIxreRixSetting eSetting;
						setting.GetSetting(out eSetting);
						if (eSetting == spk.NSAudioChannelSetting) {
							//retrieve the correct settings
							setting.GetFloatSetting(out ang);
						}
					}
					//Update UI
					double radAngle = ang * (Math.PI / 180);
					spk.NSRadAngle = radAngle;
					UpdateSpeakerAngle(spk);
					//show the speakers
					btn.Visibility = Visibility.Visible;
				}
			}
			catch (COMException exception) {
				Console.Out.WriteLine("Error ! Not supported settings: " + exception.Message);
			}
			finally {
				// Writes are allowed again only after every speaker has been placed, or the
				// loading failed.
				this.SettingsHandler.IsMuted = false;
			}
		}

		private void UpdateSpeakersMMdevice() {
			// Before Loaded builds the default list there may be none; Loaded copies the id then.
			if (NSSpeakers == null)
				return;
			foreach (NSSpeaker spk in NSSpeakers) {
				spk.MMDeviceId = MMDeviceID;
			}
		}

		/// <summary>
		/// Anything to be done when the control has been unloaded should go here
		/// </summary>
		/// <param name="sender">Standard XAML events</param>
		/// <param name="e">Standard XAML events</param>
		private void IxreRixSettingsBaseControl_Unloaded(object sender, RoutedEventArgs e) {
			foreach (NSSpeaker spk in NSSpeakers) {
				IxreRixSettingsSpeakerButton btn = getButtonFromSpeaker(spk);
				btn.Click -= NSSpeaker_Click;
				btn.PreviewMouseDown -= NSSpeaker_MouseDown;
				btn.PreviewMouseUp -= NSSpeaker_MouseUp;
				btn.PreviewMouseMove -= NSSpeaker_MouseMove;
			}
		}


		/// <summary>
		/// We have been notified of change always update on the UI regardless of window focus
		/// </summary>
		/// <param name="eSetting">Identification of the setting that has been updated</param>
		public override void Notify(EIxreRixSetting eSetting) {
			//Check if the setting is one of ours
			foreach (NSSpeaker spk in NSSpeakers) {
				// Only the first speaker whose setting matches is handled; each return below
				// leaves the loop.
				if (eSetting == spk.NSAudioChannelSetting) {
					//Match corresponding NS setting
					float ang = 0;
					foreach (ISetting setting in this.SettingsHandler.NSSettingList) {
						EIxreRixSetting eSetting2;
						setting.GetSetting(out eSetting2);
						if (eSetting2 == eSetting) {
							//retrieve the correct settings
							setting.GetFloatSetting(out ang);
						}
					}
					//Update UI
					double radAngle = ang * (Math.PI / 180);

					// An unchanged angle is skipped, so an echo of this control's own write causes
					// no redraw.
					if (spk.NSRadAngle == radAngle)
						return;

					spk.NSRadAngle = radAngle;

					// Muted so that redrawing from a driver notification does not write the same
					// value back.
					this.SettingsHandler.IsMuted = true;

					UpdateSpeakerAngle(spk);

					this.SettingsHandler.IsMuted = false;

					return;
				}
			}
		}

		/// <summary>
		/// Event handler for mouse down events on one of the speakers
		/// </summary>
		/// <param name="sender">Mouse down event data</param>
		/// <param name="e">Mouse down event data</param>
		private void NSSpeaker_MouseDown(object sender, MouseButtonEventArgs e) {
			// If draggable handle, and update the button state
			if (NSSpeakersDraggable) {
				// The press counts as a drag only if the button is still held 120 ms later. A
				// mouse up within that time clears IsDragging, so the delayed check below does
				// nothing.
				var speakerButton = (IxreRixSettingsSpeakerButton)sender;
				var speaker = getSpeakerFromButton(speakerButton);

				// Set here, before the thread starts, so a quick mouse up always clears it.
				speakerButton.IsDragging = true;
				// Allow to the user time to release the mouse button to consider this event as a click instead of a drag
				Thread thread = new Thread(new ThreadStart(delegate () {
					Thread.Sleep(120);
					// The cursor, button state and looping audio are changed back on the UI
					// thread.
					this.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(() => {
						if (speakerButton.IsDragging) {
							speakerButton.IsMovable = true;
							Mouse.OverrideCursor = Cursors.None;
							speaker.StartLoopAudio();
						}
					}));
				}));
				thread.Start();
			}

			// Recorded for every press, draggable or not, so NSSpeaker_Click can tell a short
			// click from a long press.
			tickCount = Environment.TickCount;
		}
		/// <summary>
		/// Event handler for mouse up events on one of the speakers
		/// </summary>
		/// <param name="sender">Mouse down event data</param>
		/// <param name="e">Mouse down event data</param>
		private void NSSpeaker_MouseUp(object sender, MouseButtonEventArgs e) {
			// Ends any drag or pending drag and restores the cursor hidden during dragging.
			// StopLoopAudio is called even if the loop never started.
			var speakerButton = (IxreRixSettingsSpeakerButton)sender;
			var speaker = getSpeakerFromButton(speakerButton);

			speakerButton.IsDragging = false;
			speakerButton.IsMovable = false;
			Mouse.OverrideCursor = null;

			speaker.StopLoopAudio();
		}

		/// <summary>
		/// Event handler for clicks on one of the speakers
		/// </summary>
		/// <param name="sender">Mouse down event data</param>
		/// <param name="e">Mouse down event data</param>
		private void NSSpeaker_Click(object sender, RoutedEventArgs e) {
			// Marked handled first, so a long press still stops the event from reaching parents.
			e.Handled = true;//prevent from slider from being called when clicking one teh speaker button
			// Only a press released within 400 ms plays the test sound. A longer press was a drag,
			// and its end was already handled on mouse up.
			if (Environment.TickCount - tickCount > 400)
				return;

			var speakerButton = (IxreRixSettingsSpeakerButton)sender;
			var speaker = getSpeakerFromButton(speakerButton);

			speakerButton.IsDragging = false;
			speakerButton.IsMovable = false;
			Mouse.OverrideCursor = null;

			speaker.Play();
		}

		/// <summary>
		/// Updates the corresponding speaker on the UI
		/// </summary>
		/// <param name="speaker">Speaker to be updated</param>
		private void UpdateSpeakerAngle(NSSpeaker speaker) {

			//update NS setting
			double rad = speaker.NSRadAngle;
			// The value is written to the driver as degrees, and only when not muted. A
			// COMException from a driver without this setting is ignored, but the button is still
			// redrawn.
			foreach (ISetting setting in this.SettingsHandler.NSSettingList) {
				EIxreRixSetting eSetting;
				setting.GetSetting(out eSetting);
				if (eSetting == speaker.NSAudioChannelSetting) {
					//transfer the angle at tjis point in degree
					float angleDeg = (float)(rad * (180 / Math.PI));

					try {
						if (!SettingsHandler.IsMuted) {
							//set the new settings
							setting.SetFloatSetting(angleDeg);
						}
					}
					catch (COMException) {
						//ignore, setting not supported
					}
				}
			}

			//update UI
			IxreRixSettingsSpeakerButton speakerButton = speaker.NSSpeakerButton;
			// Converts the driver angle to canvas coordinates, where y grows downward. Angle 0
			// becomes -π/2, which places the speaker straight above the center. A positive angle
			// moves the speaker counter-clockwise, to the left.
			rad = -rad;
			rad -= Math.PI * 0.5;
			// Rotation of the button in degrees; it makes each button face the center. Angle 0
			// gives deg = -90 + 180 = 90.
			var deg = rad * (180 / Math.PI) + 180;
			var angle = (deg) * (Math.PI / 180); // angle in radians
			// The rotated button's bounding box grows by |cos| + |sin| of the rotation. At 90° the
			// factor is 1; at 45° it is about 1.414. Halving the grown size below keeps the button
			// centered on its point on the circle.
			var cos = Math.Abs(Math.Cos(angle)) + Math.Abs(Math.Sin(angle));
			var width = speakerButton.Width * cos;
			var height = speakerButton.Height * cos;
			//Rotate our button
			speakerButton.LayoutTransform = new RotateTransform(deg, 0, 0);

			Point np = new Point(canvasCenter.X + NSSpeakersRadius * Math.Cos(rad),
																  canvasCenter.Y + NSSpeakersRadius * Math.Sin(rad));
			// Left and Top set the position. Right and Bottom are also set to 0.
			Canvas.SetLeft(speakerButton, np.X - width / 2);
			Canvas.SetTop(speakerButton, np.Y - height / 2);
			Canvas.SetRight(speakerButton, 0);
			Canvas.SetBottom(speakerButton, 0);
			speakerButton.Content = (int)Math.Round(speaker.NSRadAngle * (180 / Math.PI));
		}

		/// <summary>
		/// Plays sound for the defined speaker
		/// </summary>
		/// <param name="eAudioChannelSetting">Speaker enumeration which has to make sound</param>
		private void PlaySpeakerDemoSound(EIxreRixSetting eAudioChannelSetting) {
			foreach (NSSpeaker spk in NSSpeakers) {
				//find the corresponding speaker
				if (spk.NSAudioChannelSetting == eAudioChannelSetting) {
					//Play a small sound to allow user seeing where it is from
					spk.Play();
				}
			}
		}

		/// <summary>
		/// Converts speaker enumeration to button reference
		/// </summary>
		/// <param name="speaker">Speaker enumeration</param>
		/// <returns>Speaker button corresponding to the speaker</returns>
		private IxreRixSettingsSpeakerButton getButtonFromSpeaker(NSSpeaker speaker) {
			IxreRixSettingsSpeakerButton btn = null;

			switch (speaker.SpeakerId) {
				case ESpeakerId.k_FrontLeft71:
					btn = PART_NSSpeakerFL71;
					break;
				case ESpeakerId.k_FrontRight71:
					btn = PART_NSSpeakerFR71;
					break;
				case ESpeakerId.k_Center71:
					btn = PART_NSSpeakerFC71;
					break;
				// The subwoofer shares the center button, so both ids resolve to the same control.
				case ESpeakerId.k_SubWoofer71:
					btn = PART_NSSpeakerFC71;
					break;
				case ESpeakerId.k_RearLeft71:
					btn = PART_NSSpeakerRL71;
					break;
				case ESpeakerId.k_RearRight71:
					btn = PART_NSSpeakerRR71;
					break;
				case ESpeakerId.k_SideLeft71:
					btn = PART_NSSpeakerSL71;
					break;
				case ESpeakerId.k_SideRight71:
					btn = PART_NSSpeakerSR71;
					break;
				default:
					// Any speaker id outside the 7.1 set throws here. That includes ids in a
					// custom NSSpeakers list.
					throw new Exception("Unknowed Speaker");
			}

			return btn;
		}

		/// <summary>
		/// Retrieves the speaker from a speaker button
		/// </summary>
		/// <param name="speakerButton">speaker button from which we want the speaker enumeration</param>
		/// <returns>Speaker enumeration</returns>
		private NSSpeaker getSpeakerFromButton(IxreRixSettingsSpeakerButton speakerButton) {
			foreach (NSSpeaker spk in NSSpeakers) {
				if (spk.NSSpeakerButton == speakerButton) {
					return spk;
				}
			}

			// Returns null for a button not bound to any speaker in the current list.
			return null;
		}

		/// <summary>
		/// Mouse position update for repositioning one speaker
		/// </summary>
		/// <param name="sender">Mouse down event data</param>
		/// <param name="e">Mouse down event data</param>
		private void NSSpeaker_MouseMove(object sender, MouseEventArgs e) {
			IxreRixSettingsSpeakerButton speakerButton = (IxreRixSettingsSpeakerButton)sender;
			if (speakerButton.IsMovable) {
				//retrieve min,max angle
				float max = 0, min = 0, cur = 0;
				foreach (ISetting setting in this.SettingsHandler.NSSettingList) {
					EIxreRixSetting eSetting;
					setting.GetSetting(out eSetting);
					if (eSetting == speakerButton.Speaker.NSAudioChannelSetting) {
						//retrieve the correct settings
						setting.GetFloatTraits(out cur, out min, out max);
					}
				}

				//Retrieve the shift between the mouse position and the speaker position
				double newAngle = ComputeMouseAngle();
				// The mouse angle is clamped to the driver's limits, which are in degrees, before
				// it is stored and written.
				newAngle = Math.Min(newAngle, max * (Math.PI / 180));
				newAngle = Math.Max(newAngle, min * (Math.PI / 180));
				speakerButton.Speaker.NSRadAngle = newAngle;
				UpdateSpeakerAngle(speakerButton.Speaker);

				// The mirror speaker gets the negated angle and is written too. The center mirrors
				// onto itself, so dragging it with symmetry on sets its angle to the negated mouse
				// angle.
				if (Symmetry) {
					switch (speakerButton.Name) {
						case "PART_NSSpeakerFL71":
							PART_NSSpeakerFR71.Speaker.NSRadAngle = -newAngle;
							UpdateSpeakerAngle(PART_NSSpeakerFR71.Speaker);
							break;
						case "PART_NSSpeakerFR71":
							PART_NSSpeakerFL71.Speaker.NSRadAngle = -newAngle;
							UpdateSpeakerAngle(PART_NSSpeakerFL71.Speaker);
							break;
						case "PART_NSSpeakerFC71":
							PART_NSSpeakerFC71.Speaker.NSRadAngle = -newAngle;
							UpdateSpeakerAngle(PART_NSSpeakerFC71.Speaker);
							break;
						case "PART_NSSpeakerRL71":
							PART_NSSpeakerRR71.Speaker.NSRadAngle = -newAngle;
							UpdateSpeakerAngle(PART_NSSpeakerRR71.Speaker);
							break;
						case "PART_NSSpeakerRR71":
							PART_NSSpeakerRL71.Speaker.NSRadAngle = -newAngle;
							UpdateSpeakerAngle(PART_NSSpeakerRL71.Speaker);
							break;
						case "PART_NSSpeakerSL71":
							PART_NSSpeakerSR71.Speaker.NSRadAngle = -newAngle;
							UpdateSpeakerAngle(PART_NSSpeakerSR71.Speaker);
							break;
						case "PART_NSSpeakerSR71":
							PART_NSSpeakerSL71.Speaker.NSRadAngle = -newAngle;
							UpdateSpeakerAngle(PART_NSSpeakerSL71.Speaker);
							break;
						default:
							throw new Exception("Unknowed Speaker");
					}
				}
			}
		}
		/// <summary>
		/// Retrieve the angle of the mouse relative to the virtual head
		/// </summary>
		/// <returns>The offset angle</returns>
		private double ComputeMouseAngle() {
			var pos = Mouse.GetPosition(PART_NS3DCanvas);
			// X and Y are swapped in Atan2 so that the angle is measured from the vertical axis.
			// With π added and then wrapped, the result lies in (-π, π]. A mouse straight above
			// the center gives atan2(0, -r) + π = 2π, which wraps to 0, matching
			// UpdateSpeakerAngle. A mouse to the right gives π/2 + π, which wraps to -π/2.
			var angle = Math.Atan2(pos.X - canvasCenter.X, pos.Y - canvasCenter.Y);
			angle += Math.PI; // 0<= angle <= 2*Math.PI

			if (angle > Math.PI)
				angle -= 2 * Math.PI;
			if (angle < -Math.PI)
				angle += 2 * Math.PI;

			return angle;
		}
		/// <summary>
		/// Do everything required when the template gets applied
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate(); // Standard UI stuff

			IsTemplateApplied = true;

			// If the template has no such part, the field from InitializeComponent is kept.
			Canvas tmpPART_NS3DCanvas = GetTemplateChild("PART_NS3DCanvas") as Canvas;//who cares if it's null
			if (tmpPART_NS3DCanvas != null) {
				PART_NS3DCanvas = tmpPART_NS3DCanvas;
			}
			tmpPART_NS3DCanvas = null;

			IxreRixSettingsSpeakerButton tmpSpeakerButton = GetTemplateChild("PART_NSSpeakerFL71") as IxreRixSettingsSpeakerButton;//who cares if it's null
			if (tmpSpeakerButton != null) {
				PART_NSSpeakerFL71 = tmpSpeakerButton;
			}
			tmpSpeakerButton = GetTemplateChild("PART_NSSpeakerFR71") as IxreRixSettingsSpeakerButton;//who cares if it's null
			if (tmpSpeakerButton != null) {
				PART_NSSpeakerFR71 = tmpSpeakerButton;
			}
			tmpSpeakerButton = GetTemplateChild("PART_NSSpeakerFC71") as IxreRixSettingsSpeakerButton;//who cares if it's null
			if (tmpSpeakerButton != null) {
				PART_NSSpeakerFC71 = tmpSpeakerButton;
			}
			tmpSpeakerButton = GetTemplateChild("PART_NSSpeakerRL71") as IxreRixSettingsSpeakerButton;//who cares if it's null
			if (tmpSpeakerButton != null) {
				PART_NSSpeakerRL71 = tmpSpeakerButton;
			}
			tmpSpeakerButton = GetTemplateChild("PART_NSSpeakerRR71") as IxreRixSettingsSpeakerButton;//who cares if it's null
			if (tmpSpeakerButton != null) {
				PART_NSSpeakerRR71 = tmpSpeakerButton;
			}
			tmpSpeakerButton = GetTemplateChild("PART_NSSpeakerSL71") as IxreRixSettingsSpeakerButton;//who cares if it's null
			if (tmpSpeakerButton != null) {
				PART_NSSpeakerSL71 = tmpSpeakerButton;
			}
			tmpSpeakerButton = GetTemplateChild("PART_NSSpeakerSR71") as IxreRixSettingsSpeakerButton;//who cares if it's null
			if (tmpSpeakerButton != null) {
				PART_NSSpeakerSR71 = tmpSpeakerButton;
			}
			tmpSpeakerButton = null;
		}
	}
}
