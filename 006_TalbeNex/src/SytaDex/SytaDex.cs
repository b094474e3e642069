/*
 * Declares the COM interop types used to drive a device control object: a control interface that
 * reads the device state, reads and writes a global on/off setting, and registers or unregisters a
 * callback client. A second interface is the one that client implements to receive setting and
 * state changes. HTCViveControl carries the same GUID, so a created object can be cast to it and
 * used as the control interface.
 */
namespace SytaDex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("31A74993-D8D5-4882-907C-BC52171DF3CF"), TypeIdentifier]
    public interface IHTCViveControl
    {
        [DispId(0x60010000), MethodImpl(MethodImplOptions.InternalCall)]
        void GetDeviceState(out uint pState);
        [DispId(0x60010001), MethodImpl(MethodImplOptions.InternalCall)]
        void GetGlobalSetting(out int pbSetting);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60010002)]
        void SetGlobalSetting([In] int bSetting);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60010003)]
        void RegisterNotificationClient([In, Out, MarshalAs(UnmanagedType.Interface)] ref IHTCViveNotificationClient ppNotificationClient);
        [DispId(0x60010004), MethodImpl(MethodImplOptions.InternalCall)]
        void UnregisterNotificationClient([In, Out, MarshalAs(UnmanagedType.Interface)] ref IHTCViveNotificationClient ppNotificationClient);
    }

    [ComImport, Guid("31A74993-D8D5-4882-907C-BC52171DF3CF"), TypeIdentifier]
    public interface HTCViveControl : IHTCViveControl
    {
    }

    /// <summary>
    /// The value 1 is ComInterfaceType.InterfaceIsIUnknown, so calls bind by vtable slot in
    /// declaration order, and reordering these methods would break the binding.
    /// </summary>
    [ComImport, Guid("E900EE58-E039-406D-8E51-DA77E95EDB3E"), TypeIdentifier, InterfaceType((short) 1)]
    public interface IHTCViveNotificationClient
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GlobalSettingChanged([In] int bState);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void HTCViveStateChanged([In] uint State);
    }
}
