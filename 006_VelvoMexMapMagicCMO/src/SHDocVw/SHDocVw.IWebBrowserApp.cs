/*
 * Declares the base dispatch interface that IWebBrowser2 extends. It is matched to the interop
 * type by GUID through TypeIdentifier, and exposes only Name as its default member.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw
{
    [DefaultMember("Name")]
    [Guid("0002DF05-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [ComImport]
    public interface IWebBrowserApp : IWebBrowser
    {
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0)]
            get;
        }
    }
}
