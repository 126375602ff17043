using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DraroRio.Database;
using SqLiteInterface;
using Xunit;

namespace DraroRio.Tests
{
    /// <summary>
    /// Runs the program's start-up call once, in a company folder of its own (so it starts from no
    /// database file), and removes that folder afterwards.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        public readonly string Folder = "DraroRioTest-" + Guid.NewGuid().ToString("N");
        public readonly DatabaseLite StartUp;
        public readonly string ConnectionString;

        public DatabaseFixture()
        {
            StartUp = new DatabaseLite(Folder, "Program", DbSchema.UpdateSchema);
            ConnectionString = Schema.GetConnectionString(StartUp.GetDataTable("PRAGMA database_list;").Rows[0]["file"].ToString());
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Folder), true);
        }
    }

    public class DatabaseTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture db;

        public DatabaseTests(DatabaseFixture db)
        {
            this.db = db;
        }

        [Fact]
        public void StartUp_CreatesTheVersion26Tables()
        {
            var tables = db.StartUp.GetDataTable("SELECT name FROM sqlite_master WHERE type = 'table';")
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();

            string[] expected = { DbSchema.tblProduct.TableName, DbSchema.tblCustomer.TableName, DbSchema.tblRoll.TableName,
                DbSchema.tblFrames.TableName, DbSchema.tblReadings.TableName, DbSchema.tblChannelNames.TableName,
                DbSchema.tblZones.TableName, DbSchema.tblZoneTrans.TableName, DbSchema.tblRecipeNames.TableName,
                DbSchema.tblRecipe.TableName, DbSchema.tblCustomReport.TableName, DbSchema.tblOrders.TableName,
                DbSchema.tblCalibration.TableName, DbSchema.tblConstituentData.TableName, DbSchema.tblProductGroups.TableName,
                DbSchema.tblAppVersions.TableName, DbSchema.tblUnit.TableName, DbSchema.tblFilenames.TableName,
                DbSchema.tblReIndex.TableName };
            Assert.Empty(expected.Except(tables));
            Assert.Equal("26", db.StartUp.ExecuteScalar("PRAGMA user_version;"));
            // v26 moved the order columns from tblRoll to tblOrders.
            var rollColumns = db.StartUp.GetDataTable("PRAGMA table_info(tblRoll);").Rows.Cast<DataRow>().Select(r => r["name"].ToString()).ToList();
            Assert.Contains("OrderID", rollColumns);
            Assert.DoesNotContain("OrderNo", rollColumns);
        }

        [Fact]
        public void ReportList_ListsRollsWithReadings_AndDeleteReportRemovesTheRollWithItsReadingsAndZones()
        {
            Insert("INSERT INTO tblUnit (UnitID, UnitType, UnitName) VALUES (@u, 3, @n);", ("@u", 7), ("@n", "Scanner"));
            long rollWithReadings = Insert("INSERT INTO tblRoll (ReportTitle, ReportType, UnitID, Created) VALUES (@t, 1, @u, @c);",
                ("@t", "Reel A"), ("@u", 7), ("@c", DateTime.Now));
            long emptyRoll = Insert("INSERT INTO tblRoll (ReportTitle, ReportType, UnitID, Created) VALUES (@t, 1, @u, @c);",
                ("@t", "Reel B"), ("@u", 7), ("@c", DateTime.Now));
            long reading = Insert("INSERT INTO tblReadings (RollID, ChannelNo, ReadingType, Average) VALUES (@r, 0, 0, 1.5);", ("@r", rollWithReadings));
            Insert("INSERT INTO tblZones (ReadingID, ZoneNumber, ZoneValue) VALUES (@r, 1, 1.4);", ("@r", reading));
            Insert("INSERT INTO tblZones (ReadingID, ZoneNumber, ZoneValue) VALUES (@r, 2, 1.6);", ("@r", reading));

            var queries = new Queries(db.Folder, "Test");
            var listed = queries.GetRollReportList().Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["RollID"])).ToList();
            Assert.Contains(rollWithReadings, listed);
            Assert.DoesNotContain(emptyRoll, listed);

            DeleteInfo deleted = queries.DeleteReport(rollWithReadings);
            Assert.Equal(2, deleted.Zones);
            Assert.Equal(1, deleted.Readings);
            Assert.Equal(1, deleted.Reports);
            Assert.DoesNotContain(rollWithReadings, queries.GetRollReportList().Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["RollID"])));
        }

        private long Insert(string sql, params (string Name, object Value)[] values)
        {
            using (var conn = new SQLiteConnection(db.ConnectionString))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(sql, conn))
                {
                    foreach (var v in values) cmd.Parameters.AddWithValue(v.Name, v.Value);
                    cmd.ExecuteNonQuery();
                }
                using (var cmd = new SQLiteCommand("SELECT last_insert_rowid();", conn))
                    return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }
    }
}
