/*
 * Drives the plug-in loader, the keynote cache switches, the keynote comparer and the app
 * lifecycle through NativeMethods. TestPlugin gives the loader methods to find in this test
 * assembly. ReceivedApp records what a called method was given, so each plug-in run clears it
 * first.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbLib.Keynotes.Sorting;
using Xunit;

/// <summary>Plug-in entry points that LoadAndExecutePlugin finds in this assembly.</summary>
public static class TestPlugin
{
    /// <summary>
    /// Stays null after a run in which no TestPlugin method was called.
    /// </summary>
    public static object ReceivedApp;

    public static void ReceiveApp(object app) { ReceivedApp = app; }

    public static void TakesText(string text) { ReceivedApp = text; }

    public static void Throws(object app) { throw new InvalidOperationException("plug-in failed"); }
}

public unsafe class PluginKeynoteAppTests
{
    /// <summary>
    /// Clearing first keeps a value from an earlier test from passing as this run's result.
    /// </summary>
    static Acad.ErrorStatus RunPlugin(string dll, string func)
    {
        TestPlugin.ReceivedApp = null;
        return NativeMethods.LoadAndExecutePlugin(null, Host.NewString(dll), Host.NewString(func));
    }

    /// <summary>
    /// The loader is pointed at this test assembly's own file, where it finds TestPlugin.
    /// </summary>
    static readonly string ThisAssembly = typeof(TestPlugin).Assembly.Location;

    [Fact]
    public void PluginMethodReceivesTheHostsApplicationObject()
    {
        Assert.Equal(Acad.ErrorStatus.eOk, RunPlugin(ThisAssembly, "ReceiveApp"));
        // The argument passed to the plug-in method must be a COM object.
        Assert.True(Marshal.IsComObject(TestPlugin.ReceivedApp));
    }

    [Fact]
    public void NothingRunsWithoutAPublicStaticMethodOfThatNameTakingOneObject()
    {
        // TakesText has the right name but takes a string, and NoSuchMethod does not exist. Both
        // runs still report eOk, and no method is called.
        Assert.Equal(Acad.ErrorStatus.eOk, RunPlugin(ThisAssembly, "TakesText"));
        Assert.Equal(Acad.ErrorStatus.eOk, RunPlugin(ThisAssembly, "NoSuchMethod"));
        Assert.Null(TestPlugin.ReceivedApp);
    }

    [Fact]
    public void AThrowingPluginOrAMissingFileIsInvalidInput()
    {
        // An exception thrown by the plug-in, and a DLL path that does not exist, both come back
        // as eInvalidInput.
        Assert.Equal(Acad.ErrorStatus.eInvalidInput, RunPlugin(ThisAssembly, "Throws"));
        Assert.Equal(Acad.ErrorStatus.eInvalidInput, RunPlugin(Path.Combine(Path.GetTempPath(), "no-such-plugin.dll"), "ReceiveApp"));
    }

    [Fact]
    public void KeynoteCacheIsSwitchedOffAndOn()
    {
        // The native switch sets Enabled on the shared KeynoteCache.Cache instance.
        Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.SetKeynoteCacheEnabled(null, false));
        Assert.False(KeynoteCache.Cache.Enabled);
        Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.SetKeynoteCacheEnabled(null, true));
        Assert.True(KeynoteCache.Cache.Enabled);
        Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.CleanKeynoteCache(null));
    }

    [Fact]
    public void KeynoteComparerHoldsAManagedComparerBehindItsInterfaceSlot()
    {
        IAecKeynoteComparer* comparer = null;
        Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.CreateKeynoteComparer(null, &comparer));
        // The first 8 bytes of the created comparer are zero. The slot at offset 8 is a handle
        // that GetKeynoteComparer turns back into the managed KeynoteComparer. A null out pointer
        // is invalid input.
        Assert.Equal(0L, *(long*)comparer);
        Assert.IsType<KeynoteComparer>(NativeMethods.GetKeynoteComparer((dl*)((byte*)comparer + 8)));
        Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.CreateKeynoteComparer(null, null));
    }

    [Fact]
    public void AppRunsItsLifeWithTheHostUnderItsName()
    {
        // After InitializeApp the third int of the app object reads 1, and after QuitApp the
        // fourth reads 3. The calls run in load-to-exit order, and the name is read from a char
        // pointer.
        AecDtlDbApp* app = NativeMethods.pThisApp;
        Assert.Equal(AcRx.AppRetCode.kRetOK, NativeMethods.InitializeApp(app));
        Assert.Equal(1, ((int*)app)[2]);
        Assert.Equal(AcRx.AppRetCode.kRetOK, NativeMethods.RegisterAppCommands(app));
        Assert.Equal(AcRx.AppRetCode.kRetOK, NativeMethods.QuitApp(app));
        Assert.Equal(3, ((int*)app)[3]);
        Assert.Equal(AcRx.AppRetCode.kRetOK, NativeMethods.UnloadApp(app));
        NativeMethods.ExitApp(app);
        Assert.Equal("AecDtlDb", new string(NativeMethods.GetAecDtlDbAppName()));
    }
}
