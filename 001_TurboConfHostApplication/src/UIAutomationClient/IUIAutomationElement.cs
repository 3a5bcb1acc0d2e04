using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UIAutomationClient
{
    /// <summary>
    /// Minimal managed view of the UI Automation element COM interface; the GUID identifies that
    /// native interface.
    /// </summary>
    [
        ComImport,
        Guid("d22108aa-8ac5-49a5-837b-37bbb3d7591e"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        TypeIdentifier
    ]
    public interface IUIAutomationElement
    {
        /// <summary>
        /// Moves keyboard focus to the element; a failing HRESULT surfaces as a COMException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFocus();

        /// <summary>
        /// Element's current name as reported by the provider; it may be empty.
        /// </summary>
        [DispId(0x60020014)]
        string CurrentName
        {
            // The native BSTR is converted to a managed string.
            [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// Native BOOL returned as int: 0 means disabled and any nonzero value means enabled, so
        /// test "!= 0" rather than "== 1".
        /// </summary>
        [DispId(0x60020019)]
        int CurrentIsEnabled
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}
