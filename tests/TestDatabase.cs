/*
 * Builds a throwaway component database for the tests. Each instance makes its own folder under
 * the temp path and creates the schema from ComponentDb.sql, found next to the test assembly.
 * Unless filled is false, it then inserts the rows the tests count on. Execute opens a fresh
 * SQLite connection for each statement and binds its values as @p0, @p1 and so on, in order. Image
 * writes files under the same folder, and Dispose deletes the folder with everything in it.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;

/// <summary>
/// A component database in a temporary folder, made from stubs/ComponentDb.sql and filled with a
/// small library: groups 1 (LIB) > 2 > 3 (WALLS), components 5 Studs, 7 Bricks and 9 Angles.
/// </summary>
public sealed unsafe class TestDatabase : IDisposable
{
    /// <summary>
    /// A new GUID for each instance keeps two databases in one test, as in the picture test, in
    /// separate folders.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "AecDtlDbTests-" + Guid.NewGuid().ToString("N"));
    public readonly string DbPath;

    public TestDatabase(bool filled = true)
    {
        Directory.CreateDirectory(Folder);
        DbPath = Path.Combine(Folder, "components.db");
        // The schema file is read from the test assembly's own folder, so it must be present in
        // the build output.
        string schema = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(TestDatabase).Assembly.Location), "ComponentDb.sql"));
        Execute(schema);
        if (!filled)
            return;
        Execute("INSERT INTO Groups VALUES (@p0, @p1, @p2, @p3)", 1, 0, "LIB", "root.png");
        Execute("INSERT INTO Groups VALUES (@p0, @p1, @p2, @p3)", 2, 1, null, "walls.png");
        Execute("INSERT INTO Groups VALUES (@p0, @p1, @p2, @p3)", 3, 2, "WALLS", null);
        // The LIB path is stored with spaces around it, and the image tests expect it to resolve
        // to lib.
        Execute("INSERT INTO PathKeys VALUES (@p0, @p1)", "LIB", " lib ");
        Execute("INSERT INTO PathKeys VALUES (@p0, @p1)", "WALLS", "lib/Walls");
        Execute("INSERT INTO Fingerprint VALUES (@p0, @p1, @p2)", 1, "{DB-GUID}", "db.png");
        Execute("INSERT INTO Gauges VALUES (@p0, @p1)", "16", 1.519);
        // Studs and Angles share the key STUD across groups 3 and 2. Bricks' key O'Neil carries a
        // quote for the key test.
        Execute("INSERT INTO Components VALUES (@p0, @p1, @p2, @p3, @p4)", 5, "Studs", 3, "STUD", "studs.png");
        Execute("INSERT INTO Components VALUES (@p0, @p1, @p2, @p3, @p4)", 7, "Bricks", 3, "O'Neil", null);
        Execute("INSERT INTO Components VALUES (@p0, @p1, @p2, @p3, @p4)", 9, "Angles", 2, "STUD", null);
        Execute("CREATE TABLE Studs (ID INTEGER PRIMARY KEY, DESCRIPTION TEXT, PICTURE TEXT, Width REAL)");
        Execute("INSERT INTO Studs VALUES (@p0, @p1, @p2, @p3)", 11, "2x4", "stud2x4.png", 3.5);
        // Row 12 has no description and no picture, which gives the empty drag Size and the
        // fallback to the component picture.
        Execute("INSERT INTO Studs VALUES (@p0, @p1, @p2, @p3)", 12, null, null, 5.5);
        Execute("CREATE TABLE Bricks (ID INTEGER PRIMARY KEY, DESCRIPTION TEXT, PICTURE TEXT)");
        Execute("INSERT INTO Bricks VALUES (@p0, @p1, @p2)", 21, "Modular", null);
        Execute("CREATE TABLE Angles (ID INTEGER PRIMARY KEY, DESCRIPTION TEXT, PICTURE TEXT)");
        Execute("INSERT INTO Angles VALUES (@p0, @p1, @p2)", 31, "L2x2", null);
    }

    public void Execute(string sql, params object[] values)
    {
        // Each call opens and closes its own connection, so no connection stays open between
        // statements.
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + DbPath))
        using (SqliteCommand command = new SqliteCommand(sql, connection))
        {
            connection.Open();
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            command.ExecuteNonQuery();
        }
    }

    /// <summary>Creates an image file under the folder and returns its full path.</summary>
    public string Image(string relativePath)
    {
        string path = Path.Combine(Folder, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // The lookups only need the file to exist, so a few bytes are enough.
        File.WriteAllBytes(path, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
        return path;
    }

    /// <summary>
    /// Builds a new host fingerprint from DbPath on every read.
    /// </summary>
    internal AecRcpDbFingerprint* Fingerprint => Host.NewFingerprint(DbPath);

    public void Dispose()
    {
        // The recursive delete removes the database and every file made by Image.
        Directory.Delete(Folder, true);
    }
}
