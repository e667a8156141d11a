/*
 * Runs one job of the module per process run, chosen by the first argument and the count of the
 * arguments after it. Most jobs build native records through Host, call one NativeMethods entry
 * point and print its status and the values it wrote back. The image and drag jobs instead open
 * the database through the managed classes with Connect and disconnect before returning. The form
 * job shows a window inside a FloatingWindowsHook. An unmatched job prints the usage to standard
 * error and returns 2, while every matched job that finishes returns 0.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;

/// <summary>AecDtlHost.exe JOB ARGS...: runs one job of the module as the host program would.</summary>
internal static unsafe class Program
{
    /// <summary>
    /// Printed to standard error by the default case; keep it in step with the case labels in Main
    /// when a job is added or its arguments change.
    /// </summary>
    const string Usage = "usage: AecDtlHost.exe form | ids DB | gauge DB GAUGE | group DB GROUPID | key DB KEY | check DB NAME"
        + " | image DB TABLEID ROWID | drag DB TABLEID ROWID | plugin DLL FUNC | keynotes on|off|clean | comparer | app";

    [STAThread]
    static int Main(string[] args)
    {
        // The key is the job name, a slash and the number of remaining arguments, so "gauge lib.db
        // 18" becomes "gauge/2"; a wrong argument count or no arguments at all (key "") falls
        // through to the usage.
        switch (args.Length == 0 ? "" : args[0] + "/" + (args.Length - 1))
        {
            case "form/0":
                ShowForm();
                return 0;
            case "ids/1":
            {
                // Host allocates the id record, and LoadComponentTableIds fills it in place, so
                // the type and row ids are read back from the same pointer afterwards.
                AecRcpCompId* compId = Host.NewCompId();
                Console.WriteLine("status: " + NativeMethods.LoadComponentTableIds(null, Host.NewFingerprint(args[1]), compId));
                Console.WriteLine("type id: " + NativeMethods.GetCompTypeId(compId) + ", row id: " + NativeMethods.GetCompRowId(compId));
                return 0;
            }
            case "gauge/2":
            {
                // Passed by address so the native call can write the thickness; if it does not,
                // the job prints the initial 0.
                double thickness = 0;
                Console.WriteLine("status: " + NativeMethods.GetGaugeThickness(null, Host.NewFingerprint(args[1]), Host.NewString(args[2]), &thickness));
                Console.WriteLine("thickness: " + thickness);
                return 0;
            }
            case "group/2":
            {
                // Starts as an empty native list whose sentinel links to itself; the native call
                // appends nodes to it, and Host.ListIds walks them in order, printing each as
                // "typeId:rowId".
                std.aa* list = Host.NewList();
                Console.WriteLine("status: " + NativeMethods.GetComponentsByGroup(null, Host.NewFingerprint(args[1]), int.Parse(args[2]), list));
                Console.WriteLine("ids: " + string.Join(" ", Host.ListIds(list)));
                return 0;
            }
            case "key/2":
            {
                std.aa* list = Host.NewList();
                Console.WriteLine("status: " + NativeMethods.GetComponentsByKey(null, Host.NewFingerprint(args[1]), Host.NewString(args[2]), list));
                Console.WriteLine("ids: " + string.Join(" ", Host.ListIds(list)));
                return 0;
            }
            case "check/2":
            {
                bool valid = false;
                Console.WriteLine("status: " + NativeMethods.CheckTableName(null, Host.NewFingerprint(args[1]), Host.NewString(args[2]), &valid));
                Console.WriteLine("valid: " + valid);
                return 0;
            }
            case "image/3":
            {
                // Throws IOException when the file cannot be opened, so these jobs never reach the
                // image or drag calls without a live connection.
                ComponentDbManager db = Connect(args[1]);
                bool thumb = false;
                // Requests a 64 by 64 image; a null result is reported as no image rather than
                // printed.
                string image = AecDtlUiFormImageUtil.Instance().FindImage(db, int.Parse(args[2]), int.Parse(args[3]), 64, 64, ref thumb);
                Console.WriteLine(image == null ? "no image found" : "image: " + image);
                db.Disconnect();
                return 0;
            }
            case "drag/3":
            {
                ComponentDbManager db = Connect(args[1]);
                IDetailDataGridDragDrop dragDrop = new AecDetailDataGridDragDropManager();
                // Starts as null and is filled through ref, so a null after the call means no drag
                // file was written.
                string fileName = null;
                dragDrop.DoPreDragDrop(ref fileName, db, int.Parse(args[2]), int.Parse(args[3]));
                // The connection is closed before the file is read, because reading the file goes
                // through File.ReadAllText and does not use the database.
                db.Disconnect();
                Console.WriteLine(fileName == null ? "no drag file" : "drag file: " + fileName + Environment.NewLine + File.ReadAllText(fileName));
                Console.WriteLine("hook: " + Host.HookState);
                Console.WriteLine("hook reset needed: " + dragDrop.needFloatingWindowHookReset());
                return 0;
            }
            case "plugin/2":
                // The plugin path is made absolute against the current directory before being
                // handed to native code, so a relative path on the command line still works.
                Console.WriteLine("status: " + NativeMethods.LoadAndExecutePlugin(null, Host.NewString(Path.GetFullPath(args[1])), Host.NewString(args[2])));
                return 0;
            // The when guards split "keynotes" by its word: "on" and "off" set the cache, "clean"
            // empties it, and any other word matches neither guard and falls through to the usage.
            case "keynotes/1" when args[1] == "on" || args[1] == "off":
                Console.WriteLine("status: " + NativeMethods.SetKeynoteCacheEnabled(null, args[1] == "on"));
                // Reads the managed KeynoteCache after the native call, so the output shows the
                // cache state that the call left behind.
                Console.WriteLine("cache enabled: " + KeynoteCache.Cache.Enabled);
                return 0;
            case "keynotes/1" when args[1] == "clean":
                Console.WriteLine("status: " + NativeMethods.CleanKeynoteCache(null));
                Console.WriteLine("cache enabled: " + KeynoteCache.Cache.Enabled);
                return 0;
            case "comparer/0":
            {
                IAecKeynoteComparer* comparer = null;
                Console.WriteLine("status: " + NativeMethods.CreateKeynoteComparer(null, &comparer));
                // The gcroot sits 8 bytes past the start of the comparer, in the layout that ahi
                // builds (a zeroed slot, then the gcroot), and the managed comparer is read back
                // from it.
                dl* root = (dl*)((byte*)comparer + 8);
                Console.WriteLine("comparer: " + NativeMethods.GetKeynoteComparer(root).GetType().FullName);
                return 0;
            }
            case "app/0":
            {
                // Reading pThisApp runs NativeMethods' static initializer first if it has not run
                // yet, so the app object exists before InitializeApp.
                AecDtlDbApp* app = NativeMethods.pThisApp;
                // The lifecycle calls run in a fixed order: init, register commands, quit, unload,
                // then exit.
                Console.WriteLine("init: " + NativeMethods.InitializeApp(app));
                Console.WriteLine("register commands: " + NativeMethods.RegisterAppCommands(app));
                Console.WriteLine("quit: " + NativeMethods.QuitApp(app));
                Console.WriteLine("unload: " + NativeMethods.UnloadApp(app));
                NativeMethods.ExitApp(app);
                Console.WriteLine("exit: done");
                // new string(char*) copies characters up to the first null character.
                Console.WriteLine("app name: " + new string(NativeMethods.GetAecDtlDbAppName()));
                return 0;
            }
            default:
                Console.Error.WriteLine(Usage);
                return 2;
        }
    }

    /// <summary>The host's connected component database for the UI jobs.</summary>
    internal static ComponentDbManager Connect(string dbPath)
    {
        ComponentDbManager db = new ComponentDbManager(dbPath);
        // A null connection is turned into an exception here, so callers never hold a database
        // without a connection.
        if (db.EstablishConnection() == null)
            throw new IOException("cannot open " + dbPath);
        return db;
    }

    /// <summary>Shows a form wrapped in the hook; the form closes itself once shown.</summary>
    static void ShowForm()
    {
        Form form = new Form { Text = "AecDtlDb" };
        // The hook is disposed only when the using block ends, and that happens after the "hook
        // after close" line has been printed.
        using (new FloatingWindowsHook(form))
        {
            form.Shown += (sender, e) =>
            {
                Console.WriteLine("hook while shown: " + Host.HookState);
                // BeginInvoke queues the Close so it runs after the Shown handler returns;
                // Application.Run then ends once the form is closed.
                form.BeginInvoke(new Action(form.Close));
            };
            Application.Run(form);
            Console.WriteLine("hook after close: " + Host.HookState);
        }
    }
}
