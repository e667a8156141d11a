/// <summary>
/// Implements the component wizard interface with no state: construction does nothing, and the
/// standard dispose pattern ends in an empty release step, so disposing has no effect.
/// </summary>
internal class AecDtlComponentWizard :
    Autodesk.ADT.AecDtlDbUI.Components.Forms.IComponentWizard,
    System.IDisposable
{
    public AecDtlComponentWizard()
    {
    }
    private void ReleaseResources()
    {
    }
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseResources();
        }
    }
    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
