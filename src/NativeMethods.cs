/*
 * Holds the managed side of the module's native glue, namely the app object that is constructed
 * when the class is first used; a query that turns matching component IDs into nodes appended to a
 * host-owned native list; in-place construction of a keynote comparer that keeps its managed
 * KeynoteComparer behind a gcroot; and three calls that store, read, and free one GCHandle in
 * ManagedHandleSlot. The remaining members declare native runtime functions and state that are
 * implemented in unmanaged code. After aoh has freed and cleared the slot, aog returns null until
 * aof stores a value again.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Keynotes.Sorting;
using Autodesk.Aec.OleDb64;

internal partial class NativeMethods
{
	// The module's one app object, made once as the module starts.
	internal unsafe static AecDtlDbApp* pThisApp = ConstructThisApp();

	/// <summary>
	/// Allocates 16 bytes, the size given to both AecAppDbx and AecDtlDbApp, constructs the app
	/// there as an AecAppDbx named "AecDtlDb" with two null arguments, and hands the same block out
	/// as the app.
	/// </summary>
	internal unsafe static AecDtlDbApp* ConstructThisApp()
	{
		void* memory = @new(16uL);
		// fixed pins the managed name only for the duration of the constructor call.
		fixed (char* name = "AecDtlDb")
		{
			ConstructAppDbx((AecAppDbx*)memory, name, null, null);
		}
		return (AecDtlDbApp*)memory;
	}

	/// <summary>
	/// Appends one id (type id = the row's ID, row id 0) per component that the where clause selects
	/// to the host's list; not found (22) when none does.
	/// </summary>
	internal unsafe static Acad.ErrorStatus zn(ComponentDbManager manager, string whereClause, std.aa* ids)
	{
		OleDbDataReader reader = null;
		bool found = false;
		try
		{
			// The where clause is appended verbatim after "FROM Components ", so it must supply
			// its own WHERE keyword; an empty clause selects every row.
			OleDbCommand command = new OleDbCommand("SELECT [ID] FROM Components " + whereClause, ((DataBaseAccessManagerBase)manager).Connection);
			reader = command.ExecuteReader(CommandBehavior.Default);
			while (reader.Read())
			{
				// The list header's first 8 bytes point to the sentinel node, and its second 8
				// bytes hold the node count.
				std.al* head = *(std.al**)ids;
				// A 24-byte node stores next at offset 0 and prev at offset 8, and the 8-byte id
				// is constructed in place at offset 16.
				std.al* node = (std.al*)AllocateStorage(24uL);
				AecRcpCompId* value = (AecRcpCompId*)((byte*)node + 16);
				ConstructCompId(value);
				SetCompTypeId(value, reader.GetInt32(0));
				SetCompRowId(value, 0);
				// Linked in before the sentinel head, so it becomes the last node.
				std.al* last = ((std.al**)head)[1];
				((std.al**)node)[0] = head;
				((std.al**)node)[1] = last;
				((std.al**)last)[0] = node;
				((std.al**)head)[1] = node;
				((ulong*)ids)[1]++;
				// Example: rows with IDs 7 and 9 append the entries 7:0 and then 9:0, add 2 to the
				// count and return eOk, while zero rows leave the list untouched and return 22.
				found = true;
			}
		}
		catch (SystemException ex)
		{
			((DataBaseAccessManagerBase)manager).HandleException(ex);
			// Any SystemException, including one thrown partway through reading, returns
			// eInvalidInput, and nodes that were already appended stay in the list.
			return Acad.ErrorStatus.eInvalidInput;
		}
		finally
		{
			// The reader is still null if ExecuteReader threw, hence the null-conditional close,
			// which runs on every exit path.
			reader?.Close();
		}
		return found ? Acad.ErrorStatus.eOk : (Acad.ErrorStatus)22;
	}

	/// <summary>
	/// Constructs the comparer in place: the interface's slot stays zero, and the gcroot after it
	/// holds a new KeynoteComparer.
	/// </summary>
	internal unsafe static AecKeynoteComparer* ahi(AecKeynoteComparer* memory)
	{
		*(long*)memory = 0L;
		// Offset 8 is the gcroot slot that comes after the zeroed 8-byte interface slot.
		dl* root = (dl*)((byte*)memory + 8);
		SetKeynoteComparerHandle(AllocKeynoteComparerHandle(root), new KeynoteComparer());
		return memory;
	}

	// The init lock object, kept as a GCHandle in ManagedHandleSlot.
	[SecurityCritical]
	internal unsafe static void aof(object value)
	{
		// The handle is kept as a raw pointer, so it must be released through aoh or the target
		// object is never collected.
		ManagedHandleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	[SecurityCritical]
	internal unsafe static object aog()
	{
		// Gives null when nothing is stored and otherwise resolves the handle back to its object.
		return ManagedHandleSlot == null ? null : GCHandle.FromIntPtr(new IntPtr(ManagedHandleSlot)).Target;
	}

	[SecurityCritical]
	internal unsafe static void aoh()
	{
		// Clearing the slot after Free makes a second call do nothing instead of freeing the same
		// handle twice.
		if (ManagedHandleSlot != null)
		{
			GCHandle.FromIntPtr(new IntPtr(ManagedHandleSlot)).Free();
			ManagedHandleSlot = null;
		}
	}

	// C++ runtime start-up and exit glue and STL helpers; never entered here (see README.md).
	internal static bool xq;
	internal static bool xw;
	internal static bool xt;
	internal static bool xo;
	internal unsafe static delegate*<void>* yi;
	internal unsafe static delegate*<void>* ym;
	internal static ulong yj;
	internal static __scrt_native_startup_state __scrt_current_native_startup_state;
	internal static uint __scrt_native_dllmain_reason;

	/// <summary>
	/// The return value is marshalled as a one-byte bool (U1), the size of a native C++ bool,
	/// rather than as a four-byte Win32 BOOL.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool amx();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool amy();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void anb();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void anq(LanguageSupport* self);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void ant();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void _app_exit_callback();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void _exit_callback();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int _atexit_m(delegate*<void> function);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void amg();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void ada(std.cg* self);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern long aei(std.co* self);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void ael(AcString* self);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void age(std.af* self);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void akw(std.dt* self, AecWizardPropertyInfoBase** value);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void akz(std.du* self);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void aly(std.br* self);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* abv(ulong bytes);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int aes(void* destination, ulong destinationSize, void* source, ulong sourceSize);
}
