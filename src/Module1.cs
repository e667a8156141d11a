/*
 * Connects a native host application to managed component-database, keynote and plugin services,
 * and keeps the mixed-mode module's load, unload and exit-table bookkeeping. The component
 * database methods follow one pattern: read the database path from a fingerprint, build a
 * ComponentDbManager, connect, query, disconnect, and report the outcome as an Acad.ErrorStatus.
 * Several helper groups store a GCHandle value in the first 8 bytes of a native structure. Each
 * group has an Alloc method that stores a handle with a null target, Set and Get methods that
 * write and read the target, and a Free method that releases the handle and zeroes the slot. Load
 * tracking shares ActiveLoads and ExitGuard: StartModuleLoad counts a load, and OnProcessUnload or
 * ReleaseAfterFailure removes it and runs the exit callbacks. The at-exit table set-up runs under
 * a nesting lock counted by InitDepth.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbLib.Keynotes.Sorting;
using Autodesk.ADT.AecDtlDbUI.ComponentWizard;
using Autodesk.Aec.OleDb64;
using b;

internal partial class NativeMethods
{
	/// <summary>
	/// Set from 0 to 1 by Interlocked.Exchange in OnProcessUnload, so the unload work runs at most
	/// once until ResetExitGuard puts it back to 0. FixedAddressValueType keeps each of these
	/// static fields at one fixed address for its lifetime.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitGuard;

	/// <summary>
	/// This field, ShutdownProgress, RegistrationProgress and UnloadProgress are each set back to
	/// Progress.NotStarted by the matching Reset method below.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress StartupProgress;

	[FixedAddressValueType]
	internal static Progress ShutdownProgress;

	/// <summary>
	/// StartModuleLoad raises this with Interlocked.Increment. OnProcessUnload and
	/// ReleaseAfterFailure lower it with Interlocked.Decrement, and whichever decrement reaches
	/// zero runs ant(). OnProcessUnload does nothing while it is 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ActiveLoads;

	/// <summary>
	/// Cleared by ResetIsRegistered.
	/// </summary>
	[FixedAddressValueType]
	internal static bool IsRegistered;

	[FixedAddressValueType]
	internal static Progress RegistrationProgress;

	[FixedAddressValueType]
	internal static Progress UnloadProgress;

	/// <summary>
	/// End of the app-domain exit table. _initatexit_app_domain sets it equal to the begin pointer,
	/// so a freshly built table holds no entries.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value that GetManagedHandleValue turns back into a handle when it is non-null.
	/// SetManagedHandleValue sets it to null before passing the new object to aof.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* ManagedHandleSlot;

	/// <summary>
	/// Nesting count for EnterInitLock and LeaveInitLock. It restarts at 0 when a new lock object
	/// is made, and aoh runs when a leave brings it back to 0. Example: two nested enters give 2,
	/// the first leave gives 1, and the second leave gives 0 and calls aoh.
	/// </summary>
	[FixedAddressValueType]
	internal static int InitDepth;

	/// <summary>
	/// Capacity of the app-domain exit table in entries. The set-up value of 32 matches the 256
	/// bytes from AllocHGlobal at 8 bytes per function pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Start of the app-domain exit table. It is stored in the form returned by EncodePointer, so
	/// it must go through DecodePointer before it can be used as an address.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Counterpart of EncodePointer. A value produced by EncodePointer is usable as an address only
	/// after passing through this call.
	/// </summary>
	[DllImport("KERNEL32.dll")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Both at-exit set-up methods pass their freshly allocated table through this before storing
	/// it.
	/// </summary>
	[DllImport("KERNEL32.dll")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern char* GetStringData(ATL.bq* str);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int CompareString(ATL.ad* str, char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.ad* AssignString(ATL.ad* str, char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.IAtlStringMgr* AfxGetStringManager();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.bq* ConstructStringWithManager(ATL.bq* str, ATL.IAtlStringMgr* manager);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int GetStringLength(AecRmCString* str);

	/// <summary>
	/// This is one of three SetDataGroupValue overloads, chosen by the value's type: double here,
	/// int in the next, and AecRmCString further down. Each names the entry with an AecRmCString.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void SetDataGroupValue(AecRcpDataGroup* group, AecRmCString* name, double value);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void SetDataGroupValue(AecRcpDataGroup* group, AecRmCString* name, int value);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void SetCompInfoUnits(AecRcpCompInfo* info, AecUnit.BuiltinUnits units);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus ParseUnits(char* text, AecUnit.BuiltinUnits* units, [MarshalAs(UnmanagedType.U1)] bool flag);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void ReportAnsiText(sbyte* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void _invoke_watson(char* expression, char* function, char* file, uint line, ulong reserved);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void SetDataGroupValue(AecRcpDataGroup* group, AecRmCString* name, AecRmCString* value);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyDataGroup(AecRcpDataGroup* group);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRcpDbFingerprint.DbType GetFingerprintDbType(AecRcpDbFingerprint* fingerprint);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsStringEmpty(ATL.bq* str);

	/// <summary>
	/// Raw allocation. AllocateStorage uses it for requests under 4096 bytes, and
	/// CreateKeynoteComparer uses it for its 16-byte object.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* @new(ulong size);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* ConstructRmString(AecRmCString* str, char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus SetCompRowId(AecRcpCompId* compId, int id);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus SetCompTypeId(AecRcpCompId* compId, int id);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int GetCompTypeId(AecRcpCompId* compId);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int GetCompRowId(AecRcpCompId* compId);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* InitRmString(AecRmCString* str, ATL.ad* source);

	/// <summary>
	/// Every component database method below reads the database path from here. It then turns the
	/// result into a managed string through GetString by treating the AecRmCString as an ATL.bq.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* GetFingerprintDbPath(AecRcpDbFingerprint* fingerprint);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsCompIdValid(AecRcpCompId* compId);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRecipeInfo* GetRecipeInfo();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void EnableFloatingWindowsHook(int enable);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data* data);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void __std_exception_copy(__std_exception_data* source, __std_exception_data* destination);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* InitRmString(AecRmCString* str);

	/// <summary>
	/// Sized release. The unsized overload further down is the one ReleaseMarshalContext uses.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void ReleaseNativeBuffer(void* memory, ulong size);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void delete(void* memory, ulong size);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyStrIdPair(AecRcpDbStrIdPair* pair);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyCString(ATL.bq* str);

	/// <summary>
	/// Byte-count copy that tolerates overlapping ranges, as the C memmove does. SafeMemoryMove
	/// calls it only after checking both pointers and both sizes.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* memmove(void* destination, void* source, ulong count);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern char* GetString(ATL.bq* str);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.ad* AssignString(ATL.ad* str, ATL.ad* source);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRcpCompId* CopyCompId(AecRcpCompId* compId, AecRcpCompId* source);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void ReleaseStringData(ATL.bq* str);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyAtlString(ATL.ad* str);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* InitRmString(AecRmCString* str, AecRmCString* source);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* AllocateMemory(ulong size);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus GetCompIdName(AecRcpCompId* compId, AecRmCString* name);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern HWND__* GetWindowHandle(int id, int flags);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyLocale(AcLocale* locale);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcLocale* acrxProductLocale(AcLocale* locale);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int GetLocaleId(AcLocale* locale);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsStdStateSet(std.cg* state);

	/// <summary>
	/// ReleaseMarshalContext passes this the pointer stored in the first 8 bytes of a marshal
	/// context.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void ReleaseNativeBuffer(void* memory);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int WideCharToMultiByte(uint codePage, uint flags, char* wideText, int wideLength, sbyte* multiByteText, int multiByteLength, sbyte* defaultChar, int* usedDefaultChar);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* GetFingerprintName(AecRcpDbFingerprint* fingerprint);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus SetFingerprintDbPath(AecRcpDbFingerprint* fingerprint, AecRmCString* value);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus SetFingerprintName(AecRcpDbFingerprint* fingerprint, AecRmCString* value);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus SetFingerprintDbType(AecRcpDbFingerprint* fingerprint, AecRcpDbFingerprint.DbType type);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus SetFingerprintDescription(AecRcpDbFingerprint* fingerprint, AecRmCString* value);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* InitRmString(AecRmCString* str, char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus SetFingerprintGuid(AecRcpDbFingerprint* fingerprint, AecRmCString* value);

	/// <summary>
	/// The AecDtlDbApp lifecycle methods below forward to these Base entry points after casting
	/// self to AecAppDbx*. The cast relies on the app object starting with an AecAppDbx.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcRx.AppRetCode BaseRegisterCommands(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcRx.AppRetCode BaseQuitApp(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void BaseRegisterClasses(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void BaseUnregisterClasses(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void BaseUnregisterCommands(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcRxClass* GetServiceClassDesc();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void ConstructService(AcRxService* service);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus RegisterExtDbServices(AecRcpExtDbServices* services, [MarshalAs(UnmanagedType.U1)] bool register);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRegistryInfo* GetRegistryInfo(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyService(AcRxService* service);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern char* GetServiceName();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus BaseLoadDependencies(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus BaseUnloadDependencies(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus BaseRegisterServices(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcRx.AppRetCode BaseInitApp(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* GetAppPointer(AecAppDbx* app);

	/// <summary>
	/// InitializeApp calls this before BaseInitApp and does not look at the bool it returns.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool acrxRegisterAppMDIAware(void* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* InitRmString(AecRmCString* str, char* text, uint length, [MarshalAs(UnmanagedType.U1)] bool flag);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyAppDbx(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecAppDbx* ConstructAppDbx(AecAppDbx* app, char* name, HINSTANCE__* instance, char* registryKey);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyAppCrx(AecAppCrx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcDbHostApplicationServices** GetHostAppServicesSlot();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyAppArx(AecAppArx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyClassDecorator(AecRxClassDecorator* decorator);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void acHeapFree(void* heap, void* memory);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* acHeapAlloc(void* heap, ulong size);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcRxClass* acrxFindAcRxClass(char* className);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* GetAppName(AecAppDbx* app);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void AfxTermExtensionModule(AFX_EXTENSION_MODULE* module, int all);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcRx.AppRetCode BaseEntryPoint(AecAppDbx* app, AcRx.AppMsgCode message, void* appId);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern CDynLinkLibrary* ConstructDynLinkLibrary(CDynLinkLibrary* library, AFX_EXTENSION_MODULE* module, int system);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int AfxInitExtensionModule(AFX_EXTENSION_MODULE* module, HINSTANCE__* instance);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern HINSTANCE__* GetModuleHandleW(char* moduleName);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcRxDictionary* acrxSysRegistry();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AcRxClass* GetRxObjectClass();

	/// <summary>
	/// Returns a pointer to the calling thread's errno slot. SafeMemoryMove writes its error code
	/// there before calling _invalid_parameter_noinfo.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int* _errno();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _invalid_parameter_noinfo();

	/// <summary>
	/// Unsized delete, used by DeletePointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void delete(void* memory);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsDerivedFrom(AcRxClass* rxClass, AcRxClass* baseClass);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern IDispatch* AcadGetIDispatch([MarshalAs(UnmanagedType.U1)] bool addRef);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyExtDbServices(AecRcpExtDbServices* services);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRcpExtDbServices* ConstructExtDbServices(AecRcpExtDbServices* services);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.ad* ConstructAtlString(ATL.ad* str);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsRmStringEmpty(AecRmCString* str);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRcpDbFingerprint* GetCurrentFingerprint([MarshalAs(UnmanagedType.U1)] bool create);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int FindNextUrlCacheEntryW(void* enumHandle, _INTERNET_CACHE_ENTRY_INFOW* entry, uint* size);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int CompareStringNoCase(ATL.ad* str, char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int FindCloseUrlCache(void* enumHandle);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern uint GetLastError();

	/// <summary>
	/// This is the usual URL-cache enumeration sequence: this call returns the enumeration handle
	/// and the first entry, FindNextUrlCacheEntryW advances, and FindCloseUrlCache releases the
	/// handle. In each call, size is the entry buffer size in bytes, passed in and updated.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* FindFirstUrlCacheEntryW(char* pattern, _INTERNET_CACHE_ENTRY_INFOW* entry, uint* size);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.ErrorStatus FindSupportFile(char* fileName, char* folder, char* extension, AecRmCString* foundPath, [MarshalAs(UnmanagedType.U1)] bool searchSupportPath, [MarshalAs(UnmanagedType.U1)] bool promptUser);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int ShowTaskDialog(AecUiTaskDialog* dialog);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool SetTaskDialogMainInstruction(AecUiTaskDialog* dialog, char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void SetTaskDialogContent(AecUiTaskDialog* dialog, char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int AddTaskDialogCommands(AecUiTaskDialog* dialog, char* caption, char* text, AdHostTaskDialogKeyValue* values, int count, [MarshalAs(UnmanagedType.U1)] bool flag);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyTaskDialog(AecUiTaskDialog* dialog);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern CView* acedGetAcadDwgView();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecUiTaskDialog* ConstructTaskDialog(AecUiTaskDialog* dialog, AecRmCString* title, CWnd* parent);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void PrintMessage(char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.ad* ConstructAtlStringFromText(ATL.ad* str, char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool GetCompIdStrings(AecRcpCompId* compId, AecRmCString* first, AecRmCString* second, AecRmCString* third, AecRmCString* fourth);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyCompId(AecRcpCompId* compId);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRcpCompId* ConstructCompId(AecRcpCompId* compId);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int CopyFileW(char* existingFileName, char* newFileName, int failIfExists);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int DeleteFileW(char* fileName);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int PathCchRemoveExtension(char* path, ulong size);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern uint GetTempFileNameW(char* path, char* prefix, uint unique, char* tempFileName);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int PathCchRemoveBackslash(char* path, ulong size);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void ReleaseStringBuffer(ATL.bq* str, int length);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern uint GetTempPathW(uint size, char* buffer);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool FileExists(AecRmCString* path);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRcpDbFingerprint* FindFingerprintByPath(AecRmCString* path);

	/// <summary>
	/// Follows the ATL buffer protocol: get a writable buffer of the given length, fill it, then
	/// call ReleaseStringBuffer with the length actually written.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern char* GetStringBufferSetLength(ATL.bq* str, int length);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* storage, int rethrow);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxQueryExceptionSize();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxDetectRethrow(void* exceptionPointers);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* handler);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int lstrlenW(char* text);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool FormatCompId(AecRcpCompId* compId, int first, int second, char* buffer, ulong size);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.IAtlStringMgr* GetStringManager(ATL.ad* str);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.ad* InitAtlString(ATL.ad* str, ATL.IAtlStringMgr* manager);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void ConcatenateStrings(ATL.bq* result, char* first, int firstLength, char* second, int secondLength);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCString* CombineRmStrings(AecRmCString* result, AecRmCString* first, AecRmCString* second);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRcpDbFingerprint* CreateFingerprintForPath(AecRmCString* path);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRmCStringArray* ConstructRmStringArray(AecRmCStringArray* array);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int GetCStringLength(ATL.bq* str);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool RunComponentWizardAdd(AecRcpCompWizardDlgWrapper* wrapper, IAecDtlComponentWizardDotNetCallbacks* callbacks, AecRmCString* tableName, AecDtlComponentTable* table);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool RunComponentWizardEdit(AecRcpCompWizardDlgWrapper* wrapper, IAecDtlComponentWizardDotNetCallbacks* callbacks, AecRmCString* tableName, AecDtlComponentTable* table);

	/// <summary>
	/// Pairs with ConstructCompWizardWrapper. A wrapper built by that call is run with
	/// RunComponentWizardAdd or RunComponentWizardEdit and then destroyed here.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyCompWizardWrapper(AecRcpCompWizardDlgWrapper* wrapper);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRcpCompWizardDlgWrapper* ConstructCompWizardWrapper(AecRcpCompWizardDlgWrapper* wrapper);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AecRcpDbFingerprint* ConstructFingerprint(AecRcpDbFingerprint* fingerprint);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int InitCriticalSectionEx(_RTL_CRITICAL_SECTION* section, uint spinCount, uint flags);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.CAtlComModule* ConstructAtlComModule(ATL.CAtlComModule* module);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void DestroyAtlComModule(ATL.CAtlComModule* module);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void TermAtlComModule(ATL.CAtlComModule* module);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.ad* InitAtlString(ATL.ad* str, ATL.ad* source);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void free(void* memory);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* LocalFree(void* memory);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int AfxIsModuleDll();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int InternalDllMain(HINSTANCE__* instance, uint reason, void* reserved);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern HINSTANCE__* AfxGetInstanceHandleHelper();

	/// <summary>
	/// ConstructPostRawDllMain calls this with reason 1 and DestroyPostRawDllMain calls it with
	/// reason 0, both with a null instance and a null reserved pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int RawDllMain(HINSTANCE__* instance, uint reason, void* reserved);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* _getFiberPtrId();

	/// <summary>
	/// RunExitCallbacks calls this only while xt is set, and then clears xt.
	/// </summary>
	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _cexit();

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void Sleep(uint milliseconds);

	[DllImport("AecHost", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void __security_init_cookie();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void _Init_thread_wait_v2();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void _Init_thread_notify();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void _Init_thread_unlock();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void _Init_thread_lock();

	/// <summary>
	/// Finds the first component listed in the Components table and the first row of that
	/// component's own table, and writes both ids into compId. The ids are written only when both
	/// lookups succeed. Otherwise the method returns an error status and leaves compId as it was.
	/// </summary>
	internal unsafe static Acad.ErrorStatus LoadComponentTableIds(AecDtlComponentDbAccessDotNet* self, AecRcpDbFingerprint* finger, AecRcpCompId* compId)
	{
		Acad.ErrorStatus result = Acad.ErrorStatus.eOk;
		// The connection target is the database path carried by the fingerprint, converted to a
		// managed string.
		ComponentDbManager manager = new ComponentDbManager(new string(GetString((ATL.bq*)GetFingerprintDbPath(finger))));
		// A null connection ends the call here, before the try block, so the finally block's
		// Disconnect does not run for this path.
		if ((object)((DataBaseAccessManagerBase)manager).EstablishConnection() == null)
		{
			return Acad.ErrorStatus.eInvalidInput;
		}
		int componentId = 0;
		int rowId = 0;
		string tableName = null;
		// Sorting by TableName, combined with SingleRow below, selects the component whose table
		// name sorts first. Example: with tables Bolts and Angles, the Angles row is chosen.
		string query = "SELECT [ID], [TableName] FROM Components ORDER BY [TableName]";
		OleDbDataReader reader = null;
		try
		{
			try
			{
				OleDbCommand command = new OleDbCommand(query, ((DataBaseAccessManagerBase)manager).Connection);
				reader = command.ExecuteReader(CommandBehavior.SingleRow);
				// If there is no row, or either column is DBNull, componentId stays 0 and the next
				// check rejects it.
				if (reader.Read() && !reader.IsDBNull(0) && !reader.IsDBNull(1))
				{
					componentId = reader.GetInt32(0);
					tableName = reader.GetString(1);
				}
				// The first reader is closed and set to null before the second command runs. The
				// connection is then free for the next query, and the finally block does not close
				// this reader a second time.
				reader.Close();
				reader = null;
				// A componentId of 0 covers three cases: no row, a null column, and a stored ID of
				// 0. Each returns status 22 while the finally block still disconnects.
				if (componentId == 0)
				{
					return (Acad.ErrorStatus)22;
				}
				// The table name is wrapped in brackets with every ] doubled, so the name stays
				// one bracketed identifier. Example: Steel]Parts becomes [Steel]]Parts].
				query = string.Format("SELECT ID FROM [{0}];", (object)tableName.Replace("]", "]]"));
				command = new OleDbCommand(query, ((DataBaseAccessManagerBase)manager).Connection);
				reader = command.ExecuteReader(CommandBehavior.SingleRow);
				bool found = false;
				if (reader.Read() && !reader.IsDBNull(0))
				{
					rowId = reader.GetInt32(0);
					// A stored ID of 0 is treated the same as a missing row or a null value.
					found = rowId != 0;
				}
				if (!found)
				{
					return (Acad.ErrorStatus)22;
				}
			}
			catch (SystemException ex)
			{
				((DataBaseAccessManagerBase)manager).HandleException(ex);
				// Only SystemException is caught here. It goes to the manager's HandleException
				// and the call returns eInvalidInput. Any other exception leaves the method, but
				// still passes through the finally block.
				return Acad.ErrorStatus.eInvalidInput;
			}
		}
		finally
		{
			// Runs on every way out of the try, including the early returns above, so the reader
			// is closed and the manager disconnected in each case.
			if (reader != null)
			{
				reader.Close();
			}
			if (manager != null)
			{
				((DataBaseAccessManagerBase)manager).Disconnect();
			}
		}
		// Reached only after both queries succeed. The type id comes from Components.ID, and the
		// row id from the component's own table.
		SetCompTypeId(compId, componentId);
		SetCompRowId(compId, rowId);
		return result;
	}

	/// <summary>
	/// Looks up the sheet-metal thickness for a gauge name in the fingerprint's database. A
	/// negative result counts as failure.
	/// </summary>
	internal unsafe static Acad.ErrorStatus GetGaugeThickness(AecDtlComponentDbAccessDotNet* self, AecRcpDbFingerprint* finger, AecRmCString* gauge, double* thickness)
	{
		ComponentDbManager manager = new ComponentDbManager(new string(GetString((ATL.bq*)GetFingerprintDbPath(finger))));
		if ((object)((DataBaseAccessManagerBase)manager).EstablishConnection() == null)
		{
			return Acad.ErrorStatus.eInvalidInput;
		}
		// The value is written to *thickness before the sign check. A negative result therefore
		// reaches the caller together with eInvalidInput. Example: -1.0 leaves *thickness at -1.0
		// and returns eInvalidInput.
		double thicknessValue = (*thickness = manager.GetGaugeSheetMetalThickness(new string(GetString((ATL.bq*)gauge))));
		((DataBaseAccessManagerBase)manager).Disconnect();
		if (thicknessValue < 0.0)
		{
			return Acad.ErrorStatus.eInvalidInput;
		}
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Fills siblingIds with the components whose Group equals groupId, using the shared zn query
	/// helper with a WHERE clause.
	/// </summary>
	internal unsafe static Acad.ErrorStatus GetComponentsByGroup(AecDtlComponentDbAccessDotNet* self, AecRcpDbFingerprint* finger, int groupId, std.aa* siblingIds)
	{
		ComponentDbManager manager = new ComponentDbManager(new string(GetString((ATL.bq*)GetFingerprintDbPath(finger))));
		if ((object)((DataBaseAccessManagerBase)manager).EstablishConnection() == null)
		{
			return Acad.ErrorStatus.eInvalidInput;
		}
		string groupText = groupId.ToString();
		// The id is formatted as a plain integer, so the clause needs no quoting. Example: groupId
		// 12 gives WHERE Components.Group = 12.
		string whereClause = string.Format("WHERE Components.Group = {0}", (object)groupText);
		// Any status other than eOk from zn becomes eInvalidInput. The manager is disconnected
		// whatever the status is.
		Acad.ErrorStatus status = zn(manager, whereClause, siblingIds);
		if (status != Acad.ErrorStatus.eOk)
		{
			status = Acad.ErrorStatus.eInvalidInput;
		}
		((DataBaseAccessManagerBase)manager).Disconnect();
		return status;
	}

	/// <summary>
	/// Fills compIds with the components whose SubComponentKey matches key, using the shared zn
	/// query helper.
	/// </summary>
	internal unsafe static Acad.ErrorStatus GetComponentsByKey(AecDtlComponentDbAccessDotNet* self, AecRcpDbFingerprint* finger, AecRmCString* key, std.aa* compIds)
	{
		ComponentDbManager manager = new ComponentDbManager(new string(GetString((ATL.bq*)GetFingerprintDbPath(finger))));
		if ((object)((DataBaseAccessManagerBase)manager).EstablishConnection() == null)
		{
			return Acad.ErrorStatus.eInvalidInput;
		}
		string keyText = new string(GetString((ATL.bq*)key));
		// The key is placed in single quotes with every ' doubled. Example: O'Brien becomes
		// 'O''Brien'.
		string whereClause = string.Format("WHERE Components.SubComponentKey = '{0}'", (object)keyText.Replace("'", "''"));
		Acad.ErrorStatus status = zn(manager, whereClause, compIds);
		if (status != Acad.ErrorStatus.eOk)
		{
			status = Acad.ErrorStatus.eInvalidInput;
		}
		((DataBaseAccessManagerBase)manager).Disconnect();
		return status;
	}

	/// <summary>
	/// Reports through *bValidName whether strTableName passes the manager's character check and is
	/// not already a table in the database.
	/// </summary>
	internal unsafe static Acad.ErrorStatus CheckTableName(AecDtlComponentDbAccessDotNet* self, AecRcpDbFingerprint* finger, AecRmCString* strTableName, bool* bValidName)
	{
		// A null fingerprint or a zero-length name returns eInvalidInput without writing
		// *bValidName.
		if (finger != null && GetStringLength(strTableName) != 0)
		{
			ComponentDbManager manager = new ComponentDbManager(new string(GetString((ATL.bq*)GetFingerprintDbPath(finger))));
			if ((object)((DataBaseAccessManagerBase)manager).EstablishConnection() == null)
			{
				return Acad.ErrorStatus.eInvalidInput;
			}
			// The check's result is stored first. A name that passes is then tested for an
			// existing table.
			bool isValid = DataBaseAccessManagerBase.CheckDBObjectNameForBadCharacters(new string(GetString((ATL.bq*)strTableName)));
			*bValidName = isValid;
			// A name that passes the check but already exists as a table is reported false. The
			// return stays eOk, which means the check ran, not that the name is usable.
			if (isValid && ((DataBaseAccessManagerBase)manager).CheckIfTableExists(new string(GetString((ATL.bq*)strTableName))))
			{
				*bValidName = false;
			}
			((DataBaseAccessManagerBase)manager).Disconnect();
			return Acad.ErrorStatus.eOk;
		}
		return Acad.ErrorStatus.eInvalidInput;
	}

	/// <summary>
	/// Reads the ComponentDbManager held by the GCHandle whose value is stored in the first 8 bytes
	/// of self. The slot must hold a live handle, so this cannot be used after
	/// FreeComponentManagerHandle zeroes it.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ComponentDbManager GetComponentManager(ae* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		return (ComponentDbManager)handle.Target;
	}

	/// <summary>
	/// Same read as GetComponentManager: converts the stored handle value and casts its target.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ComponentDbManager ReadComponentManagerHandle(ae* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		return (ComponentDbManager)handle.Target;
	}

	/// <summary>
	/// Replaces the handle's target without allocating a new handle. The slot must already hold a
	/// live handle, and self is returned so calls can be chained.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ae* SetComponentManager(ae* self, ComponentDbManager manager)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Target = (object)manager;
		return self;
	}

	/// <summary>
	/// Frees the handle and writes 0 into the slot. After this, no Get or Set on the same slot may
	/// run until a new handle is stored.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeComponentManagerHandle(ae* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Copies one native pointer value by moving its 8 bytes as a long. The pointer helpers below
	/// do the same for their own types.
	/// </summary>
	internal unsafe static void CopyUnitDataPointer(AecDtlUnitData** target, AecDtlUnitData** source)
	{
		*(long*)target = *(long*)source;
	}

	internal unsafe static void CopyStrIdPairPointer(AecRcpDbStrIdPair** target, AecRcpDbStrIdPair** source)
	{
		*(long*)target = *(long*)source;
	}

	internal unsafe static void CopyListNodePointer(std.al** target, std.al** source)
	{
		*(long*)target = *(long*)source;
	}

	/// <summary>
	/// Returns a fixed upper bound without reading self. The list helpers below follow the same
	/// pattern with their own constants.
	/// </summary>
	internal unsafe static ulong GetUnitDataMaxSize(std.ac* self)
	{
		return 2305843009213693951uL;
	}

	internal unsafe static ulong GetCompIdListMaxSize(std.aa* self)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// This container's fixed bound differs from the others in this class.
	/// </summary>
	internal unsafe static ulong GetItemArrayMaxSize(std.ag* self)
	{
		return 384307168202282325uL;
	}

	internal unsafe static ulong GetStringArrayMaxSize(std.br* self)
	{
		return 2305843009213693951uL;
	}

	internal unsafe static void* AllocateStorage(ulong _Bytes)
	{
		if (_Bytes == 0)
		{
			return null;
		}
		if (_Bytes >= 4096)
		{
			return abv(_Bytes);
		}
		return @new(_Bytes);
	}

	/// <summary>
	/// Destroys the string by treating the AecRmCString as an ATL.ad, which the cast depends on.
	/// </summary>
	internal unsafe static void DestroyRmString(AecRmCString* self)
	{
		DestroyAtlString((ATL.ad*)self);
	}

	/// <summary>
	/// Releases the buffer whose address is stored in the context's first 8 bytes.
	/// </summary>
	internal unsafe static void ReleaseMarshalContext(msclr.interop.details.cf* self)
	{
		ReleaseNativeBuffer((void*)*(long*)self);
	}

	internal unsafe static void DestroyStdObject(std.cg* self)
	{
		ada(self);
	}

	/// <summary>
	/// Casts pThisApp to AecAppDbx, takes its name, and returns the character data through
	/// GetString.
	/// </summary>
	internal unsafe static char* GetAecDtlDbAppName()
	{
		return GetString((ATL.bq*)GetAppName((AecAppDbx*)pThisApp));
	}

	/// <summary>
	/// Registers the application as MDI-aware first, then returns the result of the base
	/// initialisation.
	/// </summary>
	internal unsafe static AcRx.AppRetCode InitializeApp(AecDtlDbApp* self)
	{
		acrxRegisterAppMDIAware(GetAppPointer((AecAppDbx*)self));
		return BaseInitApp((AecAppDbx*)self);
	}

	/// <summary>
	/// Reports success without doing any work.
	/// </summary>
	internal unsafe static AcRx.AppRetCode UnloadApp(AecDtlDbApp* self)
	{
		return AcRx.AppRetCode.kRetOK;
	}

	internal unsafe static void ExitApp(AecDtlDbApp* self)
	{
	}

	/// <summary>
	/// Forwards to the base quit handling and returns its code unchanged.
	/// </summary>
	internal unsafe static AcRx.AppRetCode QuitApp(AecDtlDbApp* self)
	{
		return BaseQuitApp((AecAppDbx*)self);
	}

	internal unsafe static AcRx.AppRetCode RegisterAppCommands(AecDtlDbApp* self)
	{
		return BaseRegisterCommands((AecAppDbx*)self);
	}

	/// <summary>
	/// Stores aei's result in the first 8 bytes of the buffer.
	/// </summary>
	internal unsafe static void InitSmallBuffer(SmallBuffer* self)
	{
		*(long*)self = aei((std.co*)self);
	}

	/// <summary>
	/// Copies nCount pointers of 8 bytes each into a destination of nBufLen pointers, converting
	/// both counts to bytes first. Example: nBufLen 10 and nCount 4 give a 80-byte destination and
	/// a 32-byte copy. A count of 0 or less returns without copying.
	/// </summary>
	internal unsafe static void CopyPointerBuffer(void** pDest, int nBufLen, void** pSource, int nCount, [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
	{
		if (nCount <= 0)
		{
			return;
		}
		// When the ranges may share a buffer, the copy goes through SafeMemoryMove, whose memmove
		// tolerates overlap. Otherwise it goes to aes with the same byte sizes.
		if (bSameBuffer)
		{
			SafeMemoryMove((void*)pDest, (ulong)nBufLen * 8uL, (void*)pSource, (ulong)nCount * 8uL);
		}
		else
		{
			aes((void*)pDest, (ulong)nBufLen * 8uL, (void*)pSource, (ulong)nCount * 8uL);
		}
	}

	internal unsafe static void CopyLargeBufferPointer(LargeBuffer** target, LargeBuffer** source)
	{
		*(long*)target = *(long*)source;
	}

	internal unsafe static void DestroyAcString(AcString* self)
	{
		ael(self);
	}

	internal unsafe static void DeletePointer(void* p)
	{
		delete(p);
	}

	/// <summary>
	/// Checks the arguments in order and returns 0 on success or an error code, writing that code
	/// to errno and calling the invalid-parameter handler on failure.
	/// </summary>
	internal unsafe static int SafeMemoryMove(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		// A zero-length copy succeeds before the pointers are checked, so null pointers with a
		// size of 0 return 0.
		if (_SourceSize == 0)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		// A destination smaller than the source is rejected with code 34. Example: a 16-byte
		// destination with a 32-byte source fails, while an 80-byte destination with a 32-byte
		// source moves 32 bytes.
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// Converts both native strings and hands the DLL name and function name to
	/// AecDtlDotNetPlugin.loadAndExecute. Any exception, including one from the string conversion,
	/// is reported as eInvalidInput.
	/// </summary>
	internal unsafe static Acad.ErrorStatus LoadAndExecutePlugin(AecDtlExtDbServicesDotNet* self, AecRmCString* fnameDll, AecRmCString* funcName)
	{
		try
		{
			string functionName = new string(GetString((ATL.bq*)funcName));
			AecDtlDotNetPlugin.loadAndExecute(new string(GetString((ATL.bq*)fnameDll)), functionName);
		}
		catch (Exception)
		{
			return Acad.ErrorStatus.eInvalidInput;
		}
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Sets Enabled on the shared KeynoteCache when one exists. With no cache it does nothing, and
	/// it returns eOk in both cases.
	/// </summary>
	internal unsafe static Acad.ErrorStatus SetKeynoteCacheEnabled(AecDtlKeynoteDbAccessDotNet* self, [MarshalAs(UnmanagedType.U1)] bool enable)
	{
		KeynoteCache cache = KeynoteCache.Cache;
		if ((object)cache != null)
		{
			cache.Enabled = enable;
		}
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Cleans the shared KeynoteCache when one exists. It returns eOk whether or not a cache was
	/// present.
	/// </summary>
	internal unsafe static Acad.ErrorStatus CleanKeynoteCache(AecDtlKeynoteDbAccessDotNet* self)
	{
		KeynoteCache cache = KeynoteCache.Cache;
		if ((object)cache != null)
		{
			cache.CleanCache();
		}
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Creates a native AecKeynoteComparer on the heap and passes it back through *comparer. A null
	/// out-pointer returns eInvalidInput.
	/// </summary>
	internal unsafe static Acad.ErrorStatus CreateKeynoteComparer(AecDtlKeynoteDbAccessDotNet* self, IAecKeynoteComparer** comparer)
	{
		if (comparer == null)
		{
			return Acad.ErrorStatus.eInvalidInput;
		}
		// The 16 bytes requested here must match the 16 passed to delete below.
		AecKeynoteComparer* memory = (AecKeynoteComparer*)@new(16uL);
		bool constructed = false;
		AecKeynoteComparer* result;
		try
		{
			if (memory != null)
			{
				result = ahi(memory);
			}
			else
			{
				result = null;
			}
			// The flag is set only after ahi returns. If ahi throws, the finally block sees false
			// and frees the raw memory.
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)memory, 16uL);
			}
		}
		*(long*)comparer = (long)result;
		// If @new returned null, *comparer is set to null while the call still returns eOk, so
		// callers must check the pointer.
		return Acad.ErrorStatus.eOk;
	}

	/// <summary>
	/// Reads the SortedList held by the GCHandle stored in self's first 8 bytes. It requires a live
	/// handle placed there by AllocSortedListHandle.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static SortedList GetSortedListFromHandle(dd* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		return (SortedList)handle.Target;
	}

	/// <summary>
	/// Points the existing handle at list. The handle must already exist, and self is returned.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static dd* SetSortedListHandle(dd* self, SortedList list)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Target = (object)list;
		return self;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot. The slot must not be read again until
	/// AllocSortedListHandle stores a new handle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeSortedListHandle(dd* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// GCHandle.Alloc with a null target creates the handle first, so a later Set can fill it. The
	/// raw handle value is stored in self's first 8 bytes.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static dd* AllocSortedListHandle(dd* self)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
		*(long*)self = (long)handle.ToPointer();
		return self;
	}

	internal unsafe static void DestroyKeynoteList(std.af* self)
	{
		age(self);
	}

	/// <summary>
	/// Copies an 8-byte node pointer value.
	/// </summary>
	internal unsafe static void CopyKeynoteGroupNodePointer(AecDtlKeynoteGroupNode** target, AecDtlKeynoteGroupNode** source)
	{
		*(long*)target = *(long*)source;
	}

	internal unsafe static ulong GetKeynoteListMaxSize(std.af* self)
	{
		return 2305843009213693951uL;
	}

	internal unsafe static void CopyKeynotePointer(AecDtlKeynote** target, AecDtlKeynote** source)
	{
		*(long*)target = *(long*)source;
	}

	internal unsafe static ulong GetKeynoteGroupListMaxSize(std.dg* self)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Reads the KeynoteComparer held by the handle stored in self. It is valid only between
	/// AllocKeynoteComparerHandle and FreeKeynoteComparerHandle.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static KeynoteComparer GetKeynoteComparer(dl* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		return (KeynoteComparer)handle.Target;
	}

	/// <summary>
	/// Same read as GetKeynoteComparer.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static KeynoteComparer ReadKeynoteComparerHandle(dl* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		return (KeynoteComparer)handle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle and returns self.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static dl* SetKeynoteComparerHandle(dl* self, KeynoteComparer comparer)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Target = (object)comparer;
		return self;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, so the slot must be given a new handle before any
	/// further Get or Set.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeKeynoteComparerHandle(dl* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Creates a handle with a null target and stores its value in self, ready for
	/// SetKeynoteComparerHandle.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static dl* AllocKeynoteComparerHandle(dl* self)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
		*(long*)self = (long)handle.ToPointer();
		return self;
	}

	/// <summary>
	/// Reads the XMLManager held by the handle stored in self. It is valid only between
	/// AllocXmlManagerHandle and FreeXmlManagerHandle.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static XMLManager GetXmlManager(ds* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		return (XMLManager)handle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle and returns self.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ds* SetXmlManagerHandle(ds* self, XMLManager manager)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Target = (object)manager;
		return self;
	}

	/// <summary>
	/// Frees the handle and writes 0 into the slot.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeXmlManagerHandle(ds* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Creates a handle with a null target and stores its value in self's first 8 bytes.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static ds* AllocXmlManagerHandle(ds* self)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
		*(long*)self = (long)handle.ToPointer();
		return self;
	}

	internal unsafe static void PushWizardProperty(std.dt* self, AecWizardPropertyInfoBase** _Val)
	{
		akw(self, _Val);
	}

	internal unsafe static void ClearWizardCategories(std.du* self)
	{
		akz(self);
	}

	internal unsafe static void CopyWizardPropertyPointer(AecWizardPropertyInfoBase** target, AecWizardPropertyInfoBase** source)
	{
		*(long*)target = *(long*)source;
	}

	/// <summary>
	/// Copies the category as a single 4-byte int.
	/// </summary>
	internal unsafe static void CopyWizardCategory(AecCompWizardPropertyCategory* target, AecCompWizardPropertyCategory* source)
	{
		*(int*)target = *(int*)source;
	}

	internal unsafe static ulong GetWizardPropertyListMaxSize(std.dt* self)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// This bound differs from the wizard property list's bound above.
	/// </summary>
	internal unsafe static ulong GetWizardCategoryListMaxSize(std.du* self)
	{
		return 4611686018427387903uL;
	}

	/// <summary>
	/// True only when CompareString reports 0, which means a case-sensitive match.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringsEqual(ATL.ad* str1, char* psz2)
	{
		return CompareString(str1, psz2) == 0;
	}

	/// <summary>
	/// Does nothing: the memory at place is not released here.
	/// </summary>
	internal unsafe static void delete(void* pointer, void* place, d.__clr_placement_new_t tag)
	{
	}

	internal unsafe static void DestroyRmStringArray(AecRmCStringArray* self)
	{
		aly((std.br*)self);
	}

	internal unsafe static void delete(void* pointer, void* place, c.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Returns 0 without doing any work.
	/// </summary>
	internal static int _AfxInitManaged()
	{
		return 0;
	}

	/// <summary>
	/// Adds amg to the module's at-exit list through _atexit_m.
	/// </summary>
	internal unsafe static void RegisterAtExitHandler()
	{
		_atexit_m((delegate*<void>)(&amg));
	}

	/// <summary>
	/// Calls RawDllMain with reason 1 while this object is being constructed. DestroyPostRawDllMain
	/// makes the matching call with reason 0.
	/// </summary>
	internal unsafe static PostRawDllMain* ConstructPostRawDllMain(PostRawDllMain* self)
	{
		RawDllMain(null, 1u, null);
		return self;
	}

	internal unsafe static void DestroyPostRawDllMain()
	{
		RawDllMain(null, 0u, null);
	}

	/// <summary>
	/// Raised when cleanup after a failed load throws again. It carries both the first exception
	/// and the cleanup exception.
	/// </summary>
	internal static void ThrowNestedLoadFailure(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadFailure(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	/// <summary>
	/// StartModuleLoad uses this overload, passing the stage message stored in the managed handle
	/// and the exception that stopped the load.
	/// </summary>
	internal static void ThrowModuleLoadFailureWithInner(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds handler to ModuleUninitializer's list. RegisterUnloadEvents uses it for
	/// OnProcessUnload.
	/// </summary>
	internal static void RegisterUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Reason values 0 and 1 report false, and every other value reports true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		switch (__scrt_native_dllmain_reason)
		{
		case 0u:
		case 1u:
			return false;
		default:
			return true;
		}
	}

	/// <summary>
	/// Keeps a boxed int alive and returns 0. The cookie argument is not read.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int KeepCookieAlive(void* cookie)
	{
		GC.KeepAlive((object)int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when amx() holds and xq is false, or when amy() holds, xw is false and native startup
	/// is still uninitialized.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	[SecuritySafeCritical]
	internal static bool CanRunManagedStartup()
	{
		int result = (amx() && !xq) || (amy() && !xw && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized) ? 1 : 0;
		return (byte)result != 0;
	}

	/// <summary>
	/// Returns xo unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsManagedStartupDone()
	{
		return xo;
	}

	/// <summary>
	/// Sets the counter straight to 0 without Interlocked, unlike every other write to ActiveLoads.
	/// </summary>
	internal static void ResetActiveLoads()
	{
		ActiveLoads = 0;
	}

	internal static void ResetExitGuard()
	{
		ExitGuard = 0;
	}

	internal static void ResetIsRegistered()
	{
		IsRegistered = false;
	}

	internal static void ResetRegistrationProgress()
	{
		RegistrationProgress = Progress.NotStarted;
	}

	internal static void ResetStartupProgress()
	{
		StartupProgress = Progress.NotStarted;
	}

	internal static void ResetUnloadProgress()
	{
		UnloadProgress = Progress.NotStarted;
	}

	internal static void ResetShutdownProgress()
	{
		ShutdownProgress = Progress.NotStarted;
	}

	/// <summary>
	/// The message is set before anb runs. A failure in anb is then reported with text naming the
	/// default appdomain stage.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void HandleDefaultAppDomainFailure(LanguageSupport* self)
	{
		SetManagedHandleMessage((ec*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		anb();
	}

	/// <summary>
	/// Sets the stage message first, then subscribes OnProcessUnload so it runs when
	/// ModuleUninitializer fires.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void RegisterUnloadEvents(LanguageSupport* self)
	{
		SetManagedHandleMessage((ec*)self, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializer(new EventHandler(OnProcessUnload));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callback and clears xq. If xt is set, it also runs _cexit, resets native
	/// startup to uninitialized and clears xt. It then clears xw and returns 0 without reading
	/// cookie.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int RunExitCallbacks(void* cookie)
	{
		_exit_callback();
		xq = false;
		if (xt)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			xt = false;
		}
		xw = false;
		return 0;
	}

	/// <summary>
	/// Runs at most once, and only while ActiveLoads is nonzero: the exchange lets only the first
	/// caller through. That caller removes one load, runs the app exit callback, and calls ant() if
	/// no loads remain.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnProcessUnload(object sender, EventArgs args)
	{
		if (ActiveLoads != 0 && Interlocked.Exchange(ref ExitGuard, 1) == 0)
		{
			// Whether this was the last load is decided before the callback runs. Example:
			// ActiveLoads 1 becomes 0, so ant() follows the callback, while 2 becomes 1 and ant()
			// is skipped.
			bool lastLoad = Interlocked.Decrement(ref ActiveLoads) == 0;
			RunAppExitCallback();
			if (lastLoad)
			{
				ant();
			}
		}
	}

	/// <summary>
	/// Undoes the load count taken by StartModuleLoad after a failure, with the same steps as
	/// OnProcessUnload but without the ExitGuard check.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void ReleaseAfterFailure(LanguageSupport* self, Exception innerException)
	{
		try
		{
			bool lastLoad = Interlocked.Decrement(ref ActiveLoads) == 0;
			RunAppExitCallback();
			if (lastLoad)
			{
				ant();
			}
		}
		catch (Exception nestedException)
		{
			// An exception thrown during this cleanup is rethrown as a nested load failure that
			// keeps innerException, the original cause.
			ThrowNestedLoadFailure(innerException, nestedException);
		}
	}

	/// <summary>
	/// Creates the handle that holds the stage message. This must happen before any
	/// SetManagedHandleMessage call on self.
	/// </summary>
	[SecurityCritical]
	internal unsafe static LanguageSupport* AllocManagedHandle(LanguageSupport* self)
	{
		AllocManagedHandleMessage((ec*)self);
		return self;
	}

	/// <summary>
	/// Frees the message handle and zeroes its slot.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void FreeManagedHandle(LanguageSupport* self)
	{
		FreeManagedHandleMessage((ec*)self);
	}

	/// <summary>
	/// Counts the load, then runs anq. On any exception it undoes the count if it was taken and
	/// rethrows as ModuleLoadException with the current stage message.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void StartModuleLoad(LanguageSupport* self)
	{
		bool loadCounted = false;
		// Prepares constrained regions so the increment in the empty-try finally below runs
		// without interruption. The count and loadCounted therefore always change together.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetManagedHandleMessage((ec*)self, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref ActiveLoads);
				loadCounted = true;
			}
			anq(self);
		}
		catch (Exception ex)
		{
			// Only a load that was actually counted is uncounted, so a failure before the
			// increment leaves ActiveLoads unchanged.
			if (loadCounted)
			{
				ReleaseAfterFailure(self, ex);
			}
			// The message is read after the failure. It therefore names whichever stage set it
			// last, such as the default appdomain or unload-event registration stage.
			ThrowModuleLoadFailureWithInner(GetManagedHandleMessage((ec*)self), ex);
		}
	}

	/// <summary>
	/// Reads the string held by the handle stored in self's first 8 bytes. The slot must hold a
	/// live handle from AllocManagedHandleMessage.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetManagedHandleMessage(ec* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		return (string)handle.Target;
	}

	/// <summary>
	/// Points the existing handle at message and returns self. Stage code calls this before each
	/// step that can fail.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ec* SetManagedHandleMessage(ec* self, string message)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Target = (object)message;
		return self;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, so no message can be read or set afterward.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeManagedHandleMessage(ec* self)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)self);
		handle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// Creates a handle with a null target and stores its value in self, making the later Set and
	/// Get calls valid.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static ec* AllocManagedHandleMessage(ec* self)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
		*(long*)self = (long)handle.ToPointer();
		return self;
	}

	/// <summary>
	/// Returns the GCHandle rebuilt from ManagedHandleSlot, boxed as a ValueType, or null while the
	/// slot is empty.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetManagedHandleValue()
	{
		if (ManagedHandleSlot != null)
		{
			IntPtr intPtr = new IntPtr(ManagedHandleSlot);
			return (ValueType)GCHandle.FromIntPtr(intPtr);
		}
		return null;
	}

	/// <summary>
	/// Empties the slot first, then passes value to aof.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void SetManagedHandleValue(object value)
	{
		ManagedHandleSlot = null;
		aof(value);
	}

	/// <summary>
	/// True when aog() returns an object. The monitor and init-lock methods use this as the test
	/// for whether a lock object exists.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasManagedLock()
	{
		return aog() != null;
	}

	/// <summary>
	/// On the first entry there is no lock object yet, so a new object is set and the depth
	/// restarts at 0. Every entry then adds one. Example: first entry 0 to 1, a nested entry 1 to
	/// 2.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterInitLock()
	{
		if (!HasManagedLock())
		{
			SetManagedHandleValue(new object());
			InitDepth = 0;
		}
		InitDepth = InitDepth + 1;
	}

	/// <summary>
	/// Each call removes one level, and reaching 0 calls aoh. Every call must match an earlier
	/// EnterInitLock, or the count falls below 0 and aoh is skipped.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void LeaveInitLock()
	{
		InitDepth = InitDepth - 1;
		if (InitDepth == 0)
		{
			aoh();
		}
	}

	/// <summary>
	/// Enters the monitor on the object from aog(). HasManagedLock must be true first, which
	/// TryEnterMonitor checks.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterMonitor()
	{
		Monitor.Enter(aog());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitMonitor()
	{
		Monitor.Exit(aog());
	}

	/// <summary>
	/// Enters the monitor only when a lock object exists, and reports whether it did. A true result
	/// must be matched by TryExitMonitor or ExitMonitor.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterMonitor()
	{
		bool result = false;
		if (HasManagedLock())
		{
			EnterMonitor();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Exits the monitor only when a lock object exists. It returns false without doing anything
	/// when none exists.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitMonitor()
	{
		bool result = false;
		if (HasManagedLock())
		{
			ExitMonitor();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Raises InitDepth by one and then reports whether a lock object exists. Only EndInitAtExit
	/// lowers the depth again.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool BeginInitAtExit()
	{
		EnterInitLock();
		return HasManagedLock();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EndInitAtExit()
	{
		LeaveInitLock();
	}

	/// <summary>
	/// Builds the module exit table only when the init lock holds an object, and returns 1 in that
	/// case and 0 otherwise.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (BeginInitAtExit() == flag)
		{
			// 256 bytes hold 32 function pointers of 8 bytes. The start is stored encoded, the end
			// equals the start so the table is empty, and the capacity is 32.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			yi = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			ym = yi;
			yj = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Builds the app-domain exit table the same way as _initatexit_m, but returns 1 even when no
	/// lock object exists and the table is not built.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (BeginInitAtExit() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	/// <summary>
	/// Returns the handle of the module that defines ThisModule, which ResolveMethodPointer uses to
	/// resolve tokens.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetCurrentModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer value as a metadata method token in this module, resolves it to a runtime
	/// method handle, and returns that method's native function pointer.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle module = GetCurrentModuleHandle();
		RuntimeMethodHandle method = module.ResolveMethodHandle((int)(nint)methodToken);
		IntPtr functionPointer = method.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
