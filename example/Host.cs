using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// The host program's part: the native records it hands the module, made through the module's own
/// imports, and the host's list of component ids.
/// </summary>
internal static unsafe class Host
{
    [DllImport("AecHost", CallingConvention = CallingConvention.Cdecl)]
    static extern int FloatingWindowsHookEnabled();

    internal static string HookState => FloatingWindowsHookEnabled() != 0 ? "on" : "off";

    internal static AecRmCString* NewString(string text)
    {
        AecRmCString* str = (AecRmCString*)Marshal.AllocHGlobal(sizeof(AecRmCString));
        fixed (char* chars = text)
        {
            NativeMethods.ConstructRmString(str, chars);
        }
        return str;
    }

    internal static AecRcpDbFingerprint* NewFingerprint(string dbPath)
    {
        AecRcpDbFingerprint* finger = NativeMethods.ConstructFingerprint((AecRcpDbFingerprint*)Marshal.AllocHGlobal(sizeof(AecRcpDbFingerprint)));
        NativeMethods.SetFingerprintDbPath(finger, NewString(dbPath));
        return finger;
    }

    internal static AecRcpCompId* NewCompId()
    {
        return NativeMethods.ConstructCompId((AecRcpCompId*)Marshal.AllocHGlobal(sizeof(AecRcpCompId)));
    }

    /// <summary>An empty list: the sentinel's next and prev point at itself.</summary>
    internal static std.aa* NewList()
    {
        std.aa* list = (std.aa*)Marshal.AllocHGlobal(sizeof(std.aa));
        void** sentinel = (void**)Marshal.AllocHGlobal(sizeof(std.al));
        sentinel[0] = sentinel;
        sentinel[1] = sentinel;
        ((void**)list)[0] = sentinel;
        ((ulong*)list)[1] = 0;
        return list;
    }

    /// <summary>The list's ids as "typeId:rowId", in order.</summary>
    internal static List<string> ListIds(std.aa* list)
    {
        List<string> ids = new List<string>();
        void** sentinel = *(void***)list;
        for (void** node = (void**)sentinel[0]; node != sentinel; node = (void**)node[0])
        {
            AecRcpCompId* value = (AecRcpCompId*)(node + 2);
            ids.Add(NativeMethods.GetCompTypeId(value) + ":" + NativeMethods.GetCompRowId(value));
        }
        return ids;
    }
}
