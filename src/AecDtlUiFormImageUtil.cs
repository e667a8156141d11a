internal partial class AecDtlUiFormImageUtil :
    Autodesk.ADT.AecDtlDbUI.Components.IDetailObjectImagePath
{
    /// <summary>
    /// Stores itself as the shared instance; Instance is the only caller, so the first call to
    /// Instance creates the one object that later calls return.
    /// </summary>
    private AecDtlUiFormImageUtil()
    {
        m_instance = this;
    }

    public static Autodesk.ADT.AecDtlDbUI.Components.IDetailObjectImagePath Instance()
    {
        if (m_instance == null)
        {
            m_instance = new AecDtlUiFormImageUtil();
        }
        return m_instance;
    }

    private static Autodesk.ADT.AecDtlDbUI.Components.IDetailObjectImagePath m_instance = null;

    /// <summary>
    /// Reads fingerprint 1 from the database and returns its Picture if that file exists as given;
    /// otherwise it tries Picture relative to the database file's folder, for example logo.bmp with
    /// database D:\Data\details.mdb gives D:\Data\logo.bmp. Returns null when there is no
    /// fingerprint, no picture, or no file.
    /// </summary>
    public virtual string GetDbImagePath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db)
    {
        // The explicit cast throws InvalidCastException unless db derives from
        // DataBaseAccessManagerBase.
        Autodesk.ADT.AecDtlDbLib.Data.DtlDbFingerprint t_DtlDbFingerprint = new Autodesk.ADT.AecDtlDbLib.DBAccess.FingerprintDataManager(
                    (Autodesk.ADT.AecDtlDbLib.DBAccess.DataBaseAccessManagerBase)db).GetFingerprint(1);
        if (t_DtlDbFingerprint == null)
        {
            return null;
        }
        string imagePath = t_DtlDbFingerprint.Picture;
        if (imagePath == null || imagePath.Length == 0)
        {
            return null;
        }
        else if (System.IO.File.Exists(imagePath))
        {
            return imagePath; // is fullpath
        }
        else
        {
            string fullpath = System.IO.Path.Combine(
                new System.IO.FileInfo(db.DataBasePath).DirectoryName,
                imagePath);
            if (System.IO.File.Exists(fullpath) == false)
            {
                return null;
            }
            return fullpath;
        }
    }
    /// <summary>
    /// Resolves the id to a group and delegates to the group overload; an unknown id gives null.
    /// </summary>
    public virtual string GetGroupImagesPath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, int groupID)  // full path
    {
        Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group = db.GetGroup(groupID);
        if (group == null)
        {
            return null;
        }
        return GetGroupImagesPath(db, group);
    }
    /// <summary>
    /// Builds DataBaseParentDirectory, then the trimmed path-key spec, then Images, using the key
    /// of the group or its nearest ancestor that has one. For example, parent D:\Lib and spec "
    /// Steel " give D:\Lib\Steel\Images. The folder is not checked for existence.
    /// </summary>
    public virtual string GetGroupImagesPath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group)  // full path
    {
        if (db != null && group != null)
        {
            string pathkey = db.GetGroupOrAncestorPathKey(group);
            if (pathkey != null && pathkey.Length != 0)
            {
                string pathkeySpecs = db.GetPathKey(pathkey);
                if (pathkeySpecs == null)
                {
                    return null;
                }

                // Whitespace around the spec would otherwise become part of the folder name.
                string pathkeySpec = pathkeySpecs.Trim();
                return System.IO.Path.Combine(
                    System.IO.Path.Combine(
                    db.DataBaseParentDirectory,
                    pathkeySpec),
                    "Images");
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// Joins the group's Picture to its images folder and returns the path only if that file
    /// exists; a missing picture, folder or file gives null.
    /// </summary>
    public virtual string GetGroupImagePath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group)
    {
        if (db != null && group != null)
        {
            string imagePath = group.Picture;
            if (imagePath != null && imagePath.Length != 0)
            {
                string imagesPath = GetGroupImagesPath(db, group);
                if (imagesPath != null && imagesPath.Length != 0)
                {
                    string fullpath = System.IO.Path.Combine(
                        imagesPath,
                        group.Picture);
                    if (System.IO.File.Exists(fullpath) == false)
                    {
                        return null;
                    }
                    return fullpath;
                }
                return null;
            }
            return null;
        }
        return null;
    }
    public virtual string GetGroupImagePath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, int groupId)
    {
        Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group = db.GetGroup(groupId);
        if (group == null)
        {
            return null;
        }
        return GetGroupImagePath(db, group);
    }
    /// <summary>
    /// A component's picture is looked up in the images folder of its parent group, so the path key
    /// comes from that group or its ancestors, and a missing parent group gives null.
    /// </summary>
    public virtual string GetComponentImagePath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.Component component)
    {
        System.GC.KeepAlive(this);
        if (db != null && component != null)
        {
            string fileName = component.Picture;
            if (fileName != null && fileName.Length != 0)
            {
                Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group = db.GetGroup(component.ParentGroupId);
                if (group == null)
                {
                    return null;
                }
                string imagesPath = GetGroupImagesPath(db, group);
                if (imagesPath != null && imagesPath.Length != 0)
                {
                    System.IO.Path.Combine(imagesPath, fileName);
                    string fullpath = System.IO.Path.Combine(imagesPath, fileName);
                    return System.IO.File.Exists(fullpath) ? fullpath : null;
                }
                return null;
            }
            return null;
        }
        return null;
    }
    /// <summary>
    /// Accepts only a non-negative id whose component has a non-empty TableName; the table name is
    /// checked here but plays no part in the path.
    /// </summary>
    public virtual string GetComponentImagePath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, int tableID)
    {
        if (db != null && tableID >= 0)
        {
            Autodesk.ADT.AecDtlDbLib.Components.Component component = db.GetComponent(tableID);
            if (component != null &&
                component.TableName != null &&
                component.TableName.Length != 0)
            {
                return GetComponentImagePath(db, component);
            }
            return null;
        }
        return null;
    }
    /// <summary>
    /// Walks up the group tree: FindGroupOrAncestorWithImage picks a group from the current id, and
    /// if that group's image file exists its path is returned; otherwise the walk continues from
    /// that group's parent. For example, id 12 may yield group 7 with no file on disk, so the walk
    /// moves to 7's parent. It stops with null when no group is found or the id reaches 0 or below.
    /// </summary>
    public virtual string GetGroupOrAncestorImagePath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group)
    {
        if (group == null)
        {
            return null;
        }
        Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup gp;
        int subClassGrpId = group.Id;
        string imagepath;
        // Ids of 0 or below mean no group, so such a group gets null without any lookup.
        if (subClassGrpId > 0)
        {
            do
            {
                gp = db.FindGroupOrAncestorWithImage(subClassGrpId);
                if (gp == null)
                {
                    return null;
                }
                imagepath = GetGroupImagePath(db, gp);

                if (imagepath != null)
                {
                    return imagepath;
                }
                subClassGrpId = gp.ParentGroupId;
            } while (subClassGrpId > 0);
        }
        return null;
    }
    public virtual string GetGroupOrAncestorImagePath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, int groupId)
    {
        Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group = db.GetGroup(groupId);
        if (group == null)
        {
            return null;
        }
        return GetGroupOrAncestorImagePath(db, group);
    }
    /// <summary>
    /// Uses the group chain's image and falls back to the database fingerprint picture when the
    /// chain has none.
    /// </summary>
    public virtual string FindImage(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group)
    {
        if (db != null && group != null)
        {
            string filePath = GetGroupOrAncestorImagePath(db, group);
            if (filePath == null)
            {
                filePath = GetDbImagePath(db);
            }
            return filePath;
        }
        return null;
    }

    /// <summary>
    /// Tries the component's own picture, then its parent group's chain with the database fallback.
    /// A parent group that is missing or has an id of 0 or below returns null and skips the
    /// database fallback.
    /// </summary>
    public virtual string FindImage(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.Component component)
    {
        if (db != null && component != null)
        {
            // Goes through the id overload, which fetches the component again and requires a
            // non-empty TableName.
            string imagePath = GetComponentImagePath(db, component.Id);
            if (imagePath == null)
            {
                Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group = db.GetGroup(component.ParentGroupId);
                if (group != null &&
                    group.Id > 0)
                {
                    imagePath = FindImage(db, group);
                }
                else
                {
                    return null;
                }
            }
            return imagePath;
        }
        return null;
    }

    /// <summary>
    /// Lookup order is the size row's picture, then the component's picture, then its group chain,
    /// then the database picture; a null db or an unknown compID gives null.
    /// </summary>
    public virtual string FindImage(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db,
                    int compID, int rowID,
                    int thumbnailImageWidth,
                    int thumbnailImageHeight,
        ref bool bThumbNail)
    {
        if (null == db)
        {
            return null;
        }
        // Once db is known, the flag is set to false, and nothing later on this path sets it to
        // true.
        bThumbNail = false;
        string pImageStr;
        Autodesk.ADT.AecDtlDbLib.Components.Component comp = db.GetComponent(compID);
        if (comp == null)
        {
            return null;
        }
        pImageStr = GetImagePath(db, compID, rowID,
                      thumbnailImageWidth,
                      thumbnailImageHeight,
                  ref bThumbNail);
        if (pImageStr == null)
        {
            pImageStr = FindImage(db, comp);
        }
        return pImageStr;
    }

    /// <summary>
    /// The size row's PICTURE, found in the component's group images folder the way the component's
    /// own picture is; null when the row names none or the file is missing.
    /// </summary>
    private string GetImagePath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db,
                    int compID, int rowID,
                    int thumbnailImageWidth,
                    int thumbnailImageHeight,
        ref bool bThumbNail)
    {
        // The component is used without a null check, so callers must pass a compID that
        // GetComponent resolves; FindImage checks this before calling.
        Autodesk.ADT.AecDtlDbLib.Components.Component component = db.GetComponent(compID);
        if (component.TableName == null || component.TableName.Length == 0)
        {
            return null;
        }
        Autodesk.ADT.AecDtlDbLib.Collections.MapStringToObj row = db.ComponentSizeTableDataManager.GetComponentSizeData(component.TableName, rowID);
        // A temporary Component carrying only the row's picture and the parent group lets
        // GetComponentImagePath resolve the row exactly like a component picture.
        Autodesk.ADT.AecDtlDbLib.Components.Component sizeRow = new Autodesk.ADT.AecDtlDbLib.Components.Component();
        // A missing row, or a PICTURE value that is not a string, leaves the picture null, so this
        // returns null and FindImage falls back to the component's own image.
        sizeRow.Picture = row == null ? null : row["PICTURE"] as string;
        sizeRow.ParentGroupId = component.ParentGroupId;
        return GetComponentImagePath(db, sizeRow);
    }
}
