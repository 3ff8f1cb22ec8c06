/*
 * Declares the COM dispatch interface of the web browser control. Callers can stop loading, read
 * the current URL and name, and navigate. The runtime routes each call through COM by its DispId.
 * TypeIdentifier makes this interface equivalent to any interop type with the same GUID.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw
{
    [DefaultMember("Name")]
    [Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E")]
    [TypeIdentifier]
    [ComImport]
    public interface IWebBrowser2 : IWebBrowserApp
    {
        [DispId(106)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Stop();

        [DispId(211)]
        string LocationURL
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(211)]
            get;
        }

        /// <summary>
        /// DispId 0 makes Name the default member, matching DefaultMember("Name"); it redeclares
        /// the base interface's Name with the same dispatch id.
        /// </summary>
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0)]
            get;
        }

        /// <summary>
        /// Each argument is marshalled by reference as a VARIANT; only URL is required.
        /// </summary>
        [DispId(500)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Navigate2([In] [MarshalAs(UnmanagedType.Struct)] ref object URL, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object Flags, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object TargetFrameName, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object PostData, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object Headers);
    }
}
