// Stand-in for the IxreRix engine's HTC Vive control, the COM class {31A74994-D8D5-4882-907C-BC52171DF3CF} that TalbeNex creates: a connected headset, and the global setting in memory.
using System.Runtime.InteropServices;

namespace SytaDex
{
    [ComVisible(true), Guid("31A74994-D8D5-4882-907C-BC52171DF3CF"), ClassInterface(ClassInterfaceType.None)]
    public class HTCViveControlClass : HTCViveControl
    {
        /// <summary>
        /// The state of a connected headset, the one TalbeNex enables its switch on.
        /// </summary>
        const uint DEVICE_STATE_CONNECTED = 7;

        static readonly ClientList<IHTCViveNotificationClient> s_Clients = new ClientList<IHTCViveNotificationClient>();
        /// <summary>
        /// 1 on, 0 off; off at start.
        /// </summary>
        static int s_iGlobalSetting = 0;

        public void GetDeviceState(out uint pState)
        {
            pState = DEVICE_STATE_CONNECTED;
        }

        public void GetGlobalSetting(out int pbSetting)
        {
            pbSetting = s_iGlobalSetting;
        }

        public void SetGlobalSetting(int bSetting)
        {
            s_iGlobalSetting = bSetting;
            s_Clients.Notify(client => client.GlobalSettingChanged(bSetting));
        }

        public void RegisterNotificationClient(ref IHTCViveNotificationClient ppNotificationClient)
        {
            s_Clients.Add(ppNotificationClient);
        }

        public void UnregisterNotificationClient(ref IHTCViveNotificationClient ppNotificationClient)
        {
            s_Clients.Remove(ppNotificationClient);
        }
    }
}
