partial class AecDetailDataGridDragDropManager :
   Autodesk.ADT.AecDtlDbUI.Components.Controls.IDetailDataGridDragDrop
{
    /// <summary>
    /// Set to true by DoPreDragDrop once it has switched the floating-window hook on, and reported
    /// by needFloatingWindowHookReset; no method here sets it back to false.
    /// </summary>
    bool m_bNeedFloatingWindowHookReset;
    string m_fingerGuid;

    public AecDetailDataGridDragDropManager()
    {
        m_bNeedFloatingWindowHookReset = false;
        m_fingerGuid = null;
    }

    /// <summary>
    /// Fills fileName with the tool file built by getDragFilename, which may be null, then enables
    /// the native floating-window hook and records that it needs resetting; the hook is enabled
    /// even when no file was produced.
    /// </summary>
    public virtual void DoPreDragDrop( ref string fileName,
                    Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db,
		            int tableId, int sizeRowId )
    {
	    fileName = getDragFilename(db, tableId, sizeRowId );
	    NativeMethods.EnableFloatingWindowsHook( 1 );
        m_bNeedFloatingWindowHookReset = true;
        System.GC.KeepAlive(this);
    }

    public virtual bool needFloatingWindowHookReset() => m_bNeedFloatingWindowHookReset;

    protected virtual string getDragFilename( Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db,
					int tableId, int sizeRowId )
    {
	    string compTableName = db.GetComponentTableName( tableId );
	    if (compTableName == null)
	    {
            System.GC.KeepAlive(this);
            return null;
	    }

        Autodesk.ADT.AecDtlDbLib.Components.Component cd = db.GetComponent(tableId);
        if (cd == null)
	    {
            System.GC.KeepAlive(this);
            return null;
	    }

        // The row map must hold at least two entries before DESCRIPTION and ID are read; a null
        // map, or one with fewer entries, makes the method return null without writing a file.
        Autodesk.ADT.AecDtlDbLib.Collections.MapStringToObj map = db.ComponentSizeTableDataManager.GetComponentSizeData(compTableName, sizeRowId );
        if (map != null && map.Count >= 2)
        {
            string size = map["DESCRIPTION"] as string;
            if (size == null)
                size = string.Empty;

            // The row's own ID column, not the sizeRowId argument, becomes the row index passed to
            // the image lookup and written into the tool file.
            int rowIndex = System.Convert.ToInt32( map["ID"] );

		    bool dummy = false;
            // Asks the singleton for a 64 by 64 image of this size row; the thumbnail flag it sets
            // is not read afterwards.
            string imageFileName = AecDtlUiFormImageUtil.Instance().FindImage(db,                                                       
                                      tableId, rowIndex, 64, 64,				
                                      ref dummy  );

            string retStr = createComponentToolDragFile(db.DBGuid, compTableName, tableId, rowIndex, size, imageFileName );
            System.GC.KeepAlive(this);
            return (retStr);
	    }
        System.GC.KeepAlive(this);
        return null;
    }

    /// <summary>
    /// Writes the tool that the palette will create as a small XML file in the temp folder and
    /// returns its path.
    /// </summary>
    protected virtual string createComponentToolDragFile( string dbGuid, string tableName, int tableId,
                    int rowId, string size, string imageFileName )
    {
        // GetTempFileName creates a new empty file with a unique name, which Save then overwrites;
        // nothing here deletes it.
        string fileName = System.IO.Path.GetTempFileName();
        new System.Xml.Linq.XElement("ComponentTool",
            new System.Xml.Linq.XElement("DbGuid", dbGuid),
            new System.Xml.Linq.XElement("TableName", tableName),
            new System.Xml.Linq.XElement("TableId", tableId),
            new System.Xml.Linq.XElement("RowId", rowId),
            new System.Xml.Linq.XElement("Size", size),
            new System.Xml.Linq.XElement("Image", imageFileName)).Save(fileName);
        return fileName;
    }
}
