// The native records and enums that NativeMethods names: opaque records with a fixed size, as in
// AecDetailTypeDefs.cs; only the size matters, because their contents are handled by native code.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Each record holds a single long so that it stays blittable, and the Size in StructLayout sets
/// how many bytes sizeof reports and therefore how many Host allocates through
/// Marshal.AllocHGlobal(sizeof(...)).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AFX_EXTENSION_MODULE { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AcDbHostApplicationServices { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AcLocale { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AcRxClass { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AcRxDictionary { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AcRxService { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AcString { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AdHostTaskDialogKeyValue { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecAppArx { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecAppCrx { long _storage; }
/// <summary>
/// Must match the 16 bytes that ConstructThisApp allocates and constructs as an AecAppDbx.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] [NativeCppClass] internal struct AecAppDbx { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecCompWizardPropertyCategory { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecDtlComponentDbAccessDotNet { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecDtlComponentTable { long _storage; }
/// <summary>
/// The same 16-byte block as AecAppDbx, viewed as the app object that pThisApp points to, so the
/// two sizes must stay equal.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] [NativeCppClass] internal struct AecDtlDbApp { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecDtlExtDbServicesDotNet { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecDtlKeynote { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecDtlKeynoteDbAccessDotNet { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecDtlKeynoteGroupNode { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecDtlUnitData { long _storage; }
/// <summary>
/// 16 bytes: ahi zeroes the 8-byte slot at offset 0 and places the gcroot holding the
/// KeynoteComparer in the 8 bytes at offset 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] [NativeCppClass] internal struct AecKeynoteComparer { long _storage; }
/// <summary>
/// Host.NewCompId allocates 8 bytes for this record, and the same 8 bytes sit inline at offset 16
/// of each 24-byte list node.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRcpCompId { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRcpCompInfo { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRcpCompWizardDlgWrapper { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRcpDataGroup { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRcpDbStrIdPair { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRcpExtDbServices { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRecipeInfo { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRegistryInfo { long _storage; }
/// <summary>
/// Host.NewString allocates this many bytes, and ConstructRmString builds the string in them from a
/// pinned char buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRmCString { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRmCStringArray { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRxClassDecorator { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecUiTaskDialog { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecWizardPropertyInfoBase { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CDynLinkLibrary { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CView { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CWnd { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct HINSTANCE__ { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct HWND__ { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct IAecDtlComponentWizardDotNetCallbacks { long _storage; }
/// <summary>
/// CreateKeynoteComparer writes a pointer of this type, and Program then steps 8 bytes past it to
/// reach the gcroot, as in the AecKeynoteComparer layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct IAecKeynoteComparer { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct IDispatch { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct LanguageSupport { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct LargeBuffer { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct PostRawDllMain { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct SmallBuffer { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct _EXCEPTION_POINTERS { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct _INTERNET_CACHE_ENTRY_INFOW { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct _RTL_CRITICAL_SECTION { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct __std_exception_data { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct _s__ThrowInfo { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct ae { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct dd { long _storage; }
/// <summary>
/// The 8-byte gcroot slot that both ahi and Program address at the comparer's start plus 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct dl { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct ds { long _storage; }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct ec { long _storage; }
/// <summary>
/// Host.NewFingerprint allocates this size before ConstructFingerprint and SetFingerprintDbPath
/// fill the record; the nested DbType enum has no members.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AecRcpDbFingerprint { long _storage; internal enum DbType { } }
/// <summary>
/// Each of these enums defines only its zero member, which is therefore the default value of any
/// field of that type, such as __scrt_current_native_startup_state.
/// </summary>
internal enum Progress { NotStarted }
internal enum __scrt_native_startup_state { uninitialized }
internal class ThisModule { }

namespace Acad { internal enum ErrorStatus { eOk = 0, eInvalidInput = 3 } }
namespace AcRx { internal enum AppRetCode { kRetOK = 0 } internal enum AppMsgCode { } }
namespace AecUnit { internal enum BuiltinUnits { } }
namespace c { internal struct __clr_placement_new_t { } }
namespace d { internal struct __clr_placement_new_t { } }
namespace msclr.interop.details
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct cf { long _storage; }
}
namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CAtlComModule { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct IAtlStringMgr { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct ad { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct bq { long _storage; }
}
namespace std
{
    /// <summary>
    /// 16-byte list header: offset 0 points to the sentinel node and offset 8 holds the count as a
    /// ulong; NewList sets the count to 0, and zn adds 1 for each node it appends.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] [NativeCppClass] internal struct aa { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct ac { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct af { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct ag { long _storage; }
    /// <summary>
    /// 24-byte list node: next at offset 0, prev at offset 8 and an AecRcpCompId at offset 16; the
    /// sentinel is allocated at this size but uses only its two links, so a list with one entry has
    /// the sentinel's next and prev pointing at that node and the node's next and prev pointing
    /// back at the sentinel.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct al { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct br { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct cg { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct co { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct dg { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct dt { long _storage; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct du { long _storage; }
}
