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

        // The native methods between SetFocus and CurrentName (GetRuntimeId up to
        // get_CurrentLocalizedControlType) are not used here; each placeholder below holds one of
        // their vtable slots, so that CurrentName is called in its own slot.
        void _VtblGap1(); void _VtblGap2(); void _VtblGap3(); void _VtblGap4(); void _VtblGap5();
        void _VtblGap6(); void _VtblGap7(); void _VtblGap8(); void _VtblGap9(); void _VtblGap10();
        void _VtblGap11(); void _VtblGap12(); void _VtblGap13(); void _VtblGap14(); void _VtblGap15();
        void _VtblGap16(); void _VtblGap17(); void _VtblGap18(); void _VtblGap19();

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

        // Placeholders for the four native getters between CurrentName and CurrentIsEnabled.
        void _VtblGap20(); void _VtblGap21(); void _VtblGap22(); void _VtblGap23();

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
