/*
 * Runs FloatingWindowsHook around a real form and reads Host.HookState to check that the hook is
 * off while the form is shown. It must be back on after the form closes, or after the guard is
 * disposed while the form is still open.
 */
using System;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FormHookTests
{
    [Fact]
    public void HookIsOffWhileTheFormIsShownAndOnAfterItCloses()
    {
        string whileShown = null;
        Form form = new Form();
        using (new FloatingWindowsHook(form))
        {
            form.Shown += (sender, e) =>
            {
                whileShown = Host.HookState;
                // BeginInvoke lets the Shown handler return before the form closes;
                // Application.Run then returns, and the asserts run.
                form.BeginInvoke(new Action(form.Close));
            };
            Application.Run(form);
            Assert.Equal("off", whileShown);
            Assert.Equal("on", Host.HookState);
        }
    }

    [Fact]
    public void DisposeRestoresTheHookWhenTheFormNeverClosed()
    {
        using (Form form = new Form())
        {
            FloatingWindowsHook hook = new FloatingWindowsHook(form);
            form.Show();
            Assert.Equal("off", Host.HookState);
            hook.Dispose();
            Assert.Equal("on", Host.HookState);
        }
    }
}
