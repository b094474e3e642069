/*
 * A WPF window creates the COM control object by class ID when it loads, registers a callback
 * client, and shows the global setting in a checkbox. The checkbox is enabled only while the
 * device state equals uiTargetDeviceState. When the user toggles it, the new value is written back
 * to the device. CTestNotification receives the device's change callbacks and applies them to the
 * checkbox through the dispatcher. Code-driven checkbox updates set bUpdateUI so the Checked and
 * Unchecked handlers do not echo the value back to the device.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace TalbeNex
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// This guard is shared with CTestNotification and is true only while code, not the user,
        /// sets IsChecked.
        /// </summary>
        public bool bUpdateUI = false;

        SytaDex.HTCViveControl htcViveControl = null;
        SytaDex.IHTCViveNotificationClient htcViveNotificationClient = null;

        /// <summary>
        /// The device state for which the checkbox is enabled; any other reported state disables
        /// it.
        /// </summary>
        public uint uiTargetDeviceState = 7u;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception from creating, casting or registering the object lands in the catch,
            // which closes the window before the control is used.
            try
            {
                Type htcViveControlType = Type.GetTypeFromCLSID(new Guid("31A74994-D8D5-4882-907C-BC52171DF3CF"));
                htcViveControl = (SytaDex.HTCViveControl)Activator.CreateInstance(htcViveControlType);
                htcViveNotificationClient = new CTestNotification(this, htcViveControl);
                htcViveControl.RegisterNotificationClient(htcViveNotificationClient);
            }
            catch
            {
                MessageBox.Show("IxreRix is not installed.");
                this.Close();
                return;
            }

            int iState;
            htcViveControl.GetGlobalSetting(out iState);
            // Setting IsChecked raises Checked or Unchecked synchronously, so the flag makes those
            // handlers skip calling SetGlobalSetting.
            this.bUpdateUI = true;
            this.GlobalOnOffCheckBox.IsChecked = (iState == 1);
            this.bUpdateUI = false;

            uint uiDeviceState = 0;
            htcViveControl.GetDeviceState(out uiDeviceState);
            this.GlobalOnOffCheckBox.IsEnabled = (uiDeviceState == uiTargetDeviceState);
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // If loading failed, one or both fields stay null and there is nothing to unregister.
            if (htcViveControl != null && htcViveNotificationClient != null)
                htcViveControl.UnregisterNotificationClient(htcViveNotificationClient);
        }

        private void GlobalOnOffCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (bUpdateUI) return;
            if (htcViveControl == null) return;

            htcViveControl.SetGlobalSetting(1);
        }

        private void GlobalOnOffCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bUpdateUI) return;
            if (htcViveControl == null) return;

            htcViveControl.SetGlobalSetting(0);
        }
    }

    public class CTestNotification : SytaDex.IHTCViveNotificationClient
    {
        MainWindow m_pmainWindow;
        SytaDex.IHTCViveControl m_phtcViveControl;

        public CTestNotification(MainWindow pmainWindow, SytaDex.IHTCViveControl phtcViveControl)
        {
            m_pmainWindow = pmainWindow;
            m_phtcViveControl = phtcViveControl;

        }

        public void GlobalSettingChanged(int iState)
        {
            // Callbacks may arrive on a non-UI thread, so the update is queued asynchronously onto
            // the UI dispatcher, which owns the controls.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
            {
                m_pmainWindow.bUpdateUI = true;
                m_pmainWindow.GlobalOnOffCheckBox.IsChecked = (iState == 1);
                m_pmainWindow.bUpdateUI = false;
            }));
        }

        public void HTCViveStateChanged(uint uiDeviceState)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
            {
                m_pmainWindow.GlobalOnOffCheckBox.IsEnabled = (uiDeviceState == m_pmainWindow.uiTargetDeviceState);
            }));
        }
    }
}
