/*
 * Tests the image lookup and the drag-and-drop preparation against a TestDatabase. The tests
 * create image files and delete them to walk the fallback order: size row picture, then component
 * picture, group picture, ancestor group picture and the database picture. Each helper connects a
 * ComponentDbManager for one call and then disconnects it. The drag tests read back the XML file
 * that DoPreDragDrop names and check that the floating-window hook is on again.
 */
using System.IO;
using System.Xml.Linq;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using Xunit;

public class ImageAndDragTests
{
    static string FindImage(TestDatabase db, int tableId, int rowId)
    {
        ComponentDbManager manager = Program.Connect(db.DbPath);
        // The flag goes in true and must come back false for every lookup here, including the one
        // that finds nothing.
        bool thumbnail = true;
        string image = AecDtlUiFormImageUtil.Instance().FindImage(manager, tableId, rowId, 64, 64, ref thumbnail);
        manager.Disconnect();
        Assert.False(thumbnail);
        return image;
    }

    [Fact]
    public void SizeRowImageComesFirstThenTheComponentsInItsGroupsImagesFolder()
    {
        using (TestDatabase db = new TestDatabase())
        {
            // Row 11 of Studs names stud2x4.png and component 5 names studs.png. Both are looked
            // for in lib/Walls/Images, because group 3's key WALLS maps to lib/Walls. Row 12 has
            // no picture, so it gets the component's.
            string rowImage = db.Image("lib/Walls/Images/stud2x4.png");
            string componentImage = db.Image("lib/Walls/Images/studs.png");
            Assert.Equal(rowImage, FindImage(db, 5, 11));
            Assert.Equal(componentImage, FindImage(db, 5, 12));
            File.Delete(rowImage);
            Assert.Equal(componentImage, FindImage(db, 5, 11));
        }
    }

    [Fact]
    public void GroupImageComesNextThenAnAncestorsWhenTheNearerOneIsMissing()
    {
        using (TestDatabase db = new TestDatabase())
        {
            // Bricks, its row 21 and group 3 have no picture, so group 2's walls.png is used. It
            // is expected under lib/Images, the folder of the LIB key that is stored as " lib ".
            string groupImage = db.Image("lib/Images/walls.png");
            Assert.Equal(groupImage, FindImage(db, 7, 21));
            File.Delete(groupImage);
            // With walls.png gone, the lookup goes one level up to root.png of group 1.
            string ancestorImage = db.Image("lib/Images/root.png");
            Assert.Equal(ancestorImage, FindImage(db, 7, 21));
        }
    }

    [Fact]
    public void DatabasePictureComesLastRelativeToTheDatabaseOrAsAFullPath()
    {
        using (TestDatabase db = new TestDatabase())
        using (TestDatabase other = new TestDatabase(filled: false))
        {
            // No image file exists yet, so the lookup gives null.
            Assert.Null(FindImage(db, 7, 21));
            // The Fingerprint picture db.png is resolved against the database's own folder.
            string relative = db.Image("db.png");
            Assert.Equal(relative, FindImage(db, 7, 21));
            // A full path in Picture, here into another database's folder, is used as it stands.
            string full = other.Image("elsewhere.png");
            db.Execute("UPDATE Fingerprint SET Picture = @p0", full);
            Assert.Equal(full, FindImage(db, 7, 21));
        }
    }

    static string Drag(TestDatabase db, int tableId, int rowId)
    {
        // Switching the hook off first means the check below shows that DoPreDragDrop turned it
        // back on.
        NativeMethods.EnableFloatingWindowsHook(0);
        ComponentDbManager manager = Program.Connect(db.DbPath);
        IDetailDataGridDragDrop dragDrop = new AecDetailDataGridDragDropManager();
        // A sentinel value, so a null return proves the method wrote null.
        string fileName = "unset";
        dragDrop.DoPreDragDrop(ref fileName, manager, tableId, rowId);
        manager.Disconnect();
        Assert.Equal("on", Host.HookState);
        Assert.True(dragDrop.needFloatingWindowHookReset());
        return fileName;
    }

    [Fact]
    public void DragFileHoldsTheSizeRowsValues()
    {
        using (TestDatabase db = new TestDatabase())
        {
            string image = db.Image("lib/Walls/Images/stud2x4.png");
            // Row 11's values become elements of the drag file, with the image path resolved as in
            // the lookup. Row 12's null DESCRIPTION is written as an empty Size.
            XElement tool = XElement.Load(Drag(db, 5, 11));
            Assert.Equal("{DB-GUID}", (string)tool.Element("DbGuid"));
            Assert.Equal("Studs", (string)tool.Element("TableName"));
            Assert.Equal("5", (string)tool.Element("TableId"));
            Assert.Equal("11", (string)tool.Element("RowId"));
            Assert.Equal("2x4", (string)tool.Element("Size"));
            Assert.Equal(image, (string)tool.Element("Image"));
            Assert.Equal("", (string)XElement.Load(Drag(db, 5, 12)).Element("Size"));
        }
    }

    /// <summary>
    /// Table 99 has no component row. Component 13 is the Ghost row inserted below, which has no
    /// table. Row 99 is not in Studs. Each case gives a null file name.
    /// </summary>
    [Theory]
    [InlineData(99, 11)]
    [InlineData(13, 1)]
    [InlineData(5, 99)]
    public void NoDragFileWhenTheComponentItsTableOrTheRowIsMissing(int tableId, int rowId)
    {
        using (TestDatabase db = new TestDatabase())
        {
            db.Execute("INSERT INTO Components VALUES (@p0, @p1, @p2, @p3, @p4)", 13, "Ghost", 3, null, null);
            Assert.Null(Drag(db, tableId, rowId));
        }
    }
}
