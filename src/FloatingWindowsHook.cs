/*
 * Ties the native floating-windows hook to one form's lifetime: the hook is switched off when the
 * form loads and back on when it closes. Disposing unhooks both form events and turns the hook
 * back on if it is still off, so the hook is left enabled afterwards.
 */
using System;

class FloatingWindowsHook : IDisposable
{
    bool m_bEnabled;
    System.Windows.Forms.Form m_form;

    void Disable()
    {
	    NativeMethods.EnableFloatingWindowsHook( 0 );
	    m_bEnabled = false;
    }

    void Enable()
    {
        if (m_bEnabled == false)
	    {
		    NativeMethods.EnableFloatingWindowsHook( 1 );
		    m_bEnabled = true;
	    }
    }

    public FloatingWindowsHook( System.Windows.Forms.Form form)
    {
	    // Starts as enabled; Enable calls native code only while this flag is false, so a hook
	    // that was never switched off is not enabled twice.
	    m_bEnabled = true;
	    m_form	= form;
	    m_form.Load += new EventHandler( OnFormLoad );
	    m_form.Closed += new EventHandler( OnFormClosed );
	    System.GC.KeepAlive(this);
    }

    void ReleaseHook()
    {
	    // Removing with new delegates works because delegates compare equal when their target and
	    // method match.
	    m_form.Load -= new EventHandler( OnFormLoad );
	    m_form.Closed -= new EventHandler( OnFormClosed );
	    Enable();
    }

    public void OnFormLoad( object sender, EventArgs e)
    {
	    NativeMethods.EnableFloatingWindowsHook( 0 );
	    m_bEnabled = false;
    }

    public void OnFormClosed( object sender, EventArgs e)
    {
	    Enable();
    }

    protected virtual void Dispose( bool disposing )
    {
        if (disposing)
        {
            ReleaseHook();
        }
    }

    public void Dispose()
    {
        Dispose( true );
        System.GC.SuppressFinalize(this);
    }
}
