// Stand-in for the host's detail-component UI library: the interfaces
// through which the UI calls this module, and the component wizard's XML manager.
using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;

namespace Autodesk.ADT.AecDtlDbUI.Components
{
    public interface IDetailObjectImagePath
    {
        string GetDbImagePath(ComponentDbManager db);
        string GetGroupImagesPath(ComponentDbManager db, int groupID);
        string GetGroupImagesPath(ComponentDbManager db, ComponentGroup group);
        string GetGroupImagePath(ComponentDbManager db, ComponentGroup group);
        string GetGroupImagePath(ComponentDbManager db, int groupId);
        string GetComponentImagePath(ComponentDbManager db, Component component);
        string GetComponentImagePath(ComponentDbManager db, int tableID);
        string GetGroupOrAncestorImagePath(ComponentDbManager db, ComponentGroup group);
        string GetGroupOrAncestorImagePath(ComponentDbManager db, int groupId);
        string FindImage(ComponentDbManager db, ComponentGroup group);
        string FindImage(ComponentDbManager db, Component component);
        string FindImage(ComponentDbManager db, int compID, int rowID, int thumbnailImageWidth, int thumbnailImageHeight, ref bool bThumbNail);
    }
}

namespace Autodesk.ADT.AecDtlDbUI.Components.Controls
{
    public interface IDetailDataGridDragDrop
    {
        void DoPreDragDrop(ref string fileName, ComponentDbManager db, int tableId, int sizeRowId);
        bool needFloatingWindowHookReset();
    }
}

namespace Autodesk.ADT.AecDtlDbUI.Components.Forms
{
    public interface IComponentWizard
    {
    }
}

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard
{
    public class XMLManager
    {
    }
}
