// Stand-in for the host's detail-component database library: the
// component database is an SQLite file with the schema in ComponentDb.sql.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.ADT.AecDtlDbLib.Collections;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.Aec.OleDb64;
using Mono.Data.Sqlite;

namespace Autodesk.ADT.AecDtlDbLib.DBAccess
{
    public class DataBaseAccessManagerBase
    {
        public DataBaseAccessManagerBase(string dataBasePath)
        {
            DataBasePath = dataBasePath;
        }

        public string DataBasePath { get; }

        public OleDbConnection Connection { get; private set; }

        /// <summary>Opens the database file, which must exist; null when it cannot be opened.</summary>
        public OleDbConnection EstablishConnection()
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder { DataSource = DataBasePath, FailIfMissing = true };
            SqliteConnection sqlite = new SqliteConnection(builder.ConnectionString);
            try
            {
                sqlite.Open();
            }
            catch (SystemException ex)
            {
                sqlite.Dispose();
                HandleException(ex);
                return null;
            }
            Connection = new OleDbConnection(sqlite);
            return Connection;
        }

        public void Disconnect()
        {
            Connection?.Sqlite.Dispose();
            Connection = null;
        }

        public void HandleException(SystemException ex)
        {
            Console.Error.WriteLine(ex.Message);
        }

        /// <summary>
        /// True for a usable object name: not empty, no leading space, no control character and
        /// none of . ! ` [ ] ".
        /// </summary>
        public static bool CheckDBObjectNameForBadCharacters(string name)
        {
            if (string.IsNullOrEmpty(name) || name[0] == ' ')
                return false;
            foreach (char ch in name)
            {
                if (char.IsControl(ch) || ".!`[]\"".IndexOf(ch) >= 0)
                    return false;
            }
            return true;
        }

        public bool CheckIfTableExists(string name)
        {
            return Convert.ToInt64(Scalar("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @p0 COLLATE NOCASE", name)) != 0;
        }

        internal SqliteCommand Command(string sql, params object[] values)
        {
            SqliteCommand command = new SqliteCommand(sql, Connection.Sqlite);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            return command;
        }

        internal object Scalar(string sql, params object[] values)
        {
            object value = Command(sql, values).ExecuteScalar();
            return value is DBNull ? null : value;
        }

        internal static int Int(SqliteDataReader reader, int ordinal) => reader.IsDBNull(ordinal) ? 0 : Convert.ToInt32(reader.GetValue(ordinal));

        internal static string Text(SqliteDataReader reader, int ordinal) => reader.IsDBNull(ordinal) ? null : Convert.ToString(reader.GetValue(ordinal));
    }

    public class FingerprintDataManager
    {
        readonly DataBaseAccessManagerBase m_db;

        public FingerprintDataManager(DataBaseAccessManagerBase db)
        {
            m_db = db;
        }

        public DtlDbFingerprint GetFingerprint(int id)
        {
            using (SqliteDataReader reader = m_db.Command("SELECT Guid, Picture FROM Fingerprint WHERE ID = @p0", id).ExecuteReader())
            {
                if (!reader.Read())
                    return null;
                return new DtlDbFingerprint { Guid = DataBaseAccessManagerBase.Text(reader, 0), Picture = DataBaseAccessManagerBase.Text(reader, 1) };
            }
        }
    }
}

namespace Autodesk.ADT.AecDtlDbLib.Components.DBAccess
{
    public class ComponentDbManager : DataBaseAccessManagerBase
    {
        public ComponentDbManager(string dataBasePath) : base(dataBasePath)
        {
            ComponentSizeTableDataManager = new ComponentSizeTableDataManager(this);
        }

        public ComponentSizeTableDataManager ComponentSizeTableDataManager { get; }

        public string DataBaseParentDirectory => Path.GetDirectoryName(Path.GetFullPath(DataBasePath));

        public string DBGuid => new FingerprintDataManager(this).GetFingerprint(1)?.Guid;

        /// <summary>The thickness of a sheet-metal gauge; negative when the gauge is unknown.</summary>
        public double GetGaugeSheetMetalThickness(string gauge)
        {
            using (SqliteDataReader reader = Command("SELECT Thickness FROM Gauges WHERE Gauge = @p0", gauge).ExecuteReader())
                return reader.Read() && !reader.IsDBNull(0) ? reader.GetDouble(0) : -1.0;
        }

        public string GetComponentTableName(int id)
        {
            return GetComponent(id)?.TableName;
        }

        public Component GetComponent(int id)
        {
            using (SqliteDataReader reader = Command("SELECT ID, TableName, \"Group\", Picture FROM Components WHERE ID = @p0", id).ExecuteReader())
            {
                if (!reader.Read())
                    return null;
                return new Component { Id = Int(reader, 0), TableName = Text(reader, 1), ParentGroupId = Int(reader, 2), Picture = Text(reader, 3) };
            }
        }

        public ComponentGroup GetGroup(int id)
        {
            using (SqliteDataReader reader = Command("SELECT ID, ParentID, PathKey, Picture FROM Groups WHERE ID = @p0", id).ExecuteReader())
            {
                if (!reader.Read())
                    return null;
                return new ComponentGroup { Id = Int(reader, 0), ParentGroupId = Int(reader, 1), PathKey = Text(reader, 2), Picture = Text(reader, 3) };
            }
        }

        /// <summary>The first non-empty path key up the group's parent chain.</summary>
        public string GetGroupOrAncestorPathKey(ComponentGroup group)
        {
            for (; group != null; group = group.ParentGroupId > 0 ? GetGroup(group.ParentGroupId) : null)
            {
                if (!string.IsNullOrEmpty(group.PathKey))
                    return group.PathKey;
            }
            return null;
        }

        public string GetPathKey(string pathKey)
        {
            return Scalar("SELECT Path FROM PathKeys WHERE PathKey = @p0", pathKey) as string;
        }

        /// <summary>The first group with a picture up the chain from id; null at an id of zero or less.</summary>
        public ComponentGroup FindGroupOrAncestorWithImage(int id)
        {
            while (id > 0)
            {
                ComponentGroup group = GetGroup(id);
                if (group == null)
                    return null;
                if (!string.IsNullOrEmpty(group.Picture))
                    return group;
                id = group.ParentGroupId;
            }
            return null;
        }
    }

    public class ComponentSizeTableDataManager
    {
        readonly ComponentDbManager m_db;

        internal ComponentSizeTableDataManager(ComponentDbManager db)
        {
            m_db = db;
        }

        /// <summary>
        /// The size-table row with that ID, column name to value; null when there is no row or the
        /// table cannot be read.
        /// </summary>
        public MapStringToObj GetComponentSizeData(string tableName, int rowId)
        {
            string sql = "SELECT * FROM \"" + tableName.Replace("\"", "\"\"") + "\" WHERE ID = @p0";
            try
            {
                using (SqliteDataReader reader = m_db.Command(sql, rowId).ExecuteReader())
                {
                    if (!reader.Read())
                        return null;
                    MapStringToObj map = new MapStringToObj();
                    for (int i = 0; i < reader.FieldCount; i++)
                        map[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    return map;
                }
            }
            catch (SqliteException ex)
            {
                m_db.HandleException(ex);
                return null;
            }
        }
    }
}

namespace Autodesk.ADT.AecDtlDbLib.Components
{
    public class Component
    {
        public int Id { get; set; }
        public string TableName { get; set; }
        public string Picture { get; set; }
        public int ParentGroupId { get; set; }
    }

    public class ComponentGroup
    {
        public int Id { get; set; }
        public int ParentGroupId { get; set; }
        public string Picture { get; set; }
        internal string PathKey { get; set; }
    }
}

namespace Autodesk.ADT.AecDtlDbLib.Data
{
    public class DtlDbFingerprint
    {
        public string Guid { get; set; }
        public string Picture { get; set; }
    }
}

namespace Autodesk.ADT.AecDtlDbLib.Collections
{
    /// <summary>Column name to value; a missing name reads as null.</summary>
    public class MapStringToObj : Dictionary<string, object>
    {
        public MapStringToObj() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public new object this[string key]
        {
            get => TryGetValue(key, out object value) ? value : null;
            set => base[key] = value;
        }
    }
}
