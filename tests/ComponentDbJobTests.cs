/*
 * Checks the component-database jobs in NativeMethods against a TestDatabase. Each job gets a
 * fingerprint built from the database path, and the results are read back through buffers that
 * Host makes. The tests cover table ids, gauge thickness, components by group or by key, and
 * table-name checks. Most cases pair a hit with a miss, and one test shows that every job reports
 * eInvalidInput when no database file is there.
 */
using System.IO;
using Xunit;

public unsafe class ComponentDbJobTests
{
    /// <summary>
    /// The status the table-id job gives when the database opens but it finds no component row, or
    /// no row in the first table; both cases are in the second test.
    /// </summary>
    const Acad.ErrorStatus NotFound = (Acad.ErrorStatus)22;

    [Fact]
    public void TableIdsAreTheFirstComponentByTableNameAndTheFirstRowOfItsTable()
    {
        using (TestDatabase db = new TestDatabase())
        {
            AecRcpCompId* compId = Host.NewCompId();
            // Of the components Angles (9), Bricks (7) and Studs (5), Angles sorts first by table
            // name, so 9 wins even though 5 is the lowest id. Row 31 is the only row in the Angles
            // table.
            Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.LoadComponentTableIds(null, db.Fingerprint, compId));
            Assert.Equal(9, NativeMethods.GetCompTypeId(compId));
            Assert.Equal(31, NativeMethods.GetCompRowId(compId));
            // The Angles component row still names the dropped table, so the job fails as invalid
            // input. Type id 0 shows it did not fall back to Bricks. A fresh compId keeps the 9
            // written above from passing as this result.
            db.Execute("DROP TABLE Angles");
            compId = Host.NewCompId();
            Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.LoadComponentTableIds(null, db.Fingerprint, compId));
            Assert.Equal(0, NativeMethods.GetCompTypeId(compId));
        }
    }

    [Fact]
    public void TableIdsAreNotFoundWithoutAComponentRowOrWithAnEmptyFirstTable()
    {
        using (TestDatabase empty = new TestDatabase(filled: false))
        using (TestDatabase db = new TestDatabase())
        {
            // A database with the schema but no rows gives the not-found status, not invalid
            // input.
            Assert.Equal(NotFound, NativeMethods.LoadComponentTableIds(null, empty.Fingerprint, Host.NewCompId()));
            // Emptying Angles leaves the first component by table name with no first row. The job
            // reports not found with type id 0 instead of moving on to Bricks or Studs.
            db.Execute("DELETE FROM Angles");
            AecRcpCompId* compId = Host.NewCompId();
            Assert.Equal(NotFound, NativeMethods.LoadComponentTableIds(null, db.Fingerprint, compId));
            Assert.Equal(0, NativeMethods.GetCompTypeId(compId));
        }
    }

    [Fact]
    public void EveryJobGivesInvalidInputWhereNoDatabaseFileIs()
    {
        // Points at a file inside a folder the tests never create, so no database can be opened
        // there.
        AecRcpDbFingerprint* finger = Host.NewFingerprint(Path.Combine(Path.GetTempPath(), "no-such-folder", "none.db"));
        double thickness;
        bool valid;
        Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.LoadComponentTableIds(null, finger, Host.NewCompId()));
        Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.GetGaugeThickness(null, finger, Host.NewString("16"), &thickness));
        Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.GetComponentsByGroup(null, finger, 3, Host.NewList()));
        Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.GetComponentsByKey(null, finger, Host.NewString("STUD"), Host.NewList()));
        Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.CheckTableName(null, finger, Host.NewString("New"), &valid));
    }

    [Fact]
    public void GaugeThicknessComesFromTheGaugesTableAndAnUnknownGaugeIsInvalid()
    {
        using (TestDatabase db = new TestDatabase())
        {
            double thickness = 0;
            // The 16 gauge row that TestDatabase inserts holds 1.519. Gauge 99 has no row, so the
            // call fails and leaves a negative thickness rather than the 1.519 from the previous
            // call.
            Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.GetGaugeThickness(null, db.Fingerprint, Host.NewString("16"), &thickness));
            Assert.Equal(1.519, thickness);
            Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.GetGaugeThickness(null, db.Fingerprint, Host.NewString("99"), &thickness));
            Assert.True(thickness < 0);
        }
    }

    [Fact]
    public void ComponentsByGroupFillTheHostsListAndAnEmptyGroupIsInvalid()
    {
        using (TestDatabase db = new TestDatabase())
        {
            std.aa* list = Host.NewList();
            // Group 3 holds Studs (5) and Bricks (7), while Angles (9) sits in group 2 and is left
            // out. The ids read back as 5:0 and 7:0, and the second 64-bit word of the host list
            // holds the count 2.
            Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.GetComponentsByGroup(null, db.Fingerprint, 3, list));
            Assert.Equal(new[] { "5:0", "7:0" }, Host.ListIds(list));
            Assert.Equal(2uL, ((ulong*)list)[1]);
            // Group 4 has no components, and that is reported as invalid input rather than as an
            // empty list.
            Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.GetComponentsByGroup(null, db.Fingerprint, 4, Host.NewList()));
        }
    }

    [Fact]
    public void ComponentsByKeyFillTheHostsListAndAKeyWithAQuoteStaysOneLiteral()
    {
        using (TestDatabase db = new TestDatabase())
        {
            std.aa* list = Host.NewList();
            // STUD is the key of both Studs (5) in group 3 and Angles (9) in group 2, so the key
            // search is not limited to one group.
            Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.GetComponentsByKey(null, db.Fingerprint, Host.NewString("STUD"), list));
            Assert.Equal(new[] { "5:0", "9:0" }, Host.ListIds(list));
            list = Host.NewList();
            // The apostrophe in O'Neil must reach the query as part of one string value, and it
            // matches only Bricks (7).
            Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.GetComponentsByKey(null, db.Fingerprint, Host.NewString("O'Neil"), list));
            Assert.Equal(new[] { "7:0" }, Host.ListIds(list));
        }
    }

    /// <summary>
    /// Bad.Name is refused for its dot. studs is refused because a Studs table already exists, so
    /// the check matches names without regard to case.
    /// </summary>
    [Theory]
    [InlineData("NewTable", true)]
    [InlineData("Bad.Name", false)]
    [InlineData("studs", false)]
    public void TableNameIsValidWithoutBadCharactersAndWithoutSuchATable(string name, bool expected)
    {
        using (TestDatabase db = new TestDatabase())
        {
            // valid starts as the opposite of the expected answer, so the assert below passes only
            // if the job wrote it.
            bool valid = !expected;
            Assert.Equal(Acad.ErrorStatus.eOk, NativeMethods.CheckTableName(null, db.Fingerprint, Host.NewString(name), &valid));
            Assert.Equal(expected, valid);
        }
    }

    [Fact]
    public void AnEmptyTableNameIsInvalidInput()
    {
        using (TestDatabase db = new TestDatabase())
        {
            bool valid;
            // An empty name makes the call fail outright instead of setting valid to false.
            Assert.Equal(Acad.ErrorStatus.eInvalidInput, NativeMethods.CheckTableName(null, db.Fingerprint, Host.NewString(""), &valid));
        }
    }
}
