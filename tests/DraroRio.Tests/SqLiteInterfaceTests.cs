using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using SqLiteInterface;
using SqLiteInterface.Args;
using Xunit;

namespace DraroRio.Tests
{
    // Databases go under CommonApplicationData\<folder>; each test uses its own folder.
    public class SqLiteInterfaceTests : IDisposable
    {
        private readonly string Folder = "DraroRioTests" + Guid.NewGuid().ToString("N");

        private static readonly Schema.TableColumns UnitID = new Schema.TableColumns("tblUnit", "UnitID", Schema.SQLiteTypes.PrimaryKeyAuto);
        private static readonly Schema.TableColumns UnitName = new Schema.TableColumns("tblUnit", "Name", Schema.SQLiteTypes.VarChar, Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.UNIQUE_COLUMN);
        private static readonly Schema.TableColumns Made = new Schema.TableColumns("tblUnit", "Made", Schema.SQLiteTypes.DateTime);
        private static readonly Schema.TableColumns ReadingID = new Schema.TableColumns("tblReading", "ReadingID", Schema.SQLiteTypes.PrimaryKeyAuto);
        private static readonly Schema.TableColumns ReadingUnit = new Schema.TableColumns("tblReading", "UnitID", Schema.SQLiteTypes.Int);
        private static readonly Schema.TableColumns Value = new Schema.TableColumns("tblReading", "Value", Schema.SQLiteTypes.Real);

        private string FolderPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Folder); }
        }

        public void Dispose()
        {
            if (Directory.Exists(FolderPath)) Directory.Delete(FolderPath, true);
        }

        private static void CreateTables()
        {
            if (Schema.GetSchemaVersion() < 1)
            {
                bool ok = Schema.AddColumn(true, UnitID);
                ok = Schema.AddColumn(ok, UnitName);
                ok = Schema.AddColumn(ok, Made);
                ok = Schema.AddColumn(ok, ReadingID);
                ok = Schema.AddColumn(ok, ReadingUnit);
                ok = Schema.AddColumn(ok, Value);
                Assert.True(ok);
                Assert.True(Schema.SetSchemaVersion(1));
            }
        }

        [Fact]
        public void CheckDB_CreatesTheDatabaseOnceAndUpdatesItsSchemaByVersion()
        {
            var seen = new List<int>();
            var args = new SchemaArgs(Folder, "Test.db3", () => { seen.Add(Schema.GetSchemaVersion()); CreateTables(); });

            string conn = Schema.CheckDB(args);
            Assert.NotEqual(string.Empty, conn);
            Assert.True(File.Exists(Path.Combine(FolderPath, "Test.db3")));
            Assert.Equal(conn, Schema.CheckDB(args));
            Assert.Equal(new[] { 0, 1 }, seen);

            // The helpers only work inside the CheckDB callback.
            Assert.False(Schema.RunCommand(true, "DROP TABLE tblUnit;"));
        }

        [Fact]
        public void CheckDB_WhenTheSchemaUpdateFails_ReturnsEmptyAndRemovesTheNewFile()
        {
            var args = new SchemaArgs(Folder, "Bad.db3", () => { throw new InvalidOperationException(); });

            Assert.Equal(string.Empty, Schema.CheckDB(args));
            Assert.False(File.Exists(Path.Combine(FolderPath, "Bad.db3")));
        }

        [Fact]
        public void BuiltQueries_StoreAndReadBackRows()
        {
            var db = new DatabaseTemp(new SchemaArgs(Folder, "Rows.db3", CreateTables), "test");
            var made = new DateTime(2024, 2, 5, 14, 30, 15, 250);

            var cols = new DatabaseTemp.ColumnData();
            cols.Add(UnitName, "O'Brien");
            cols.Add(Made, made);
            long unit = db.AppendTable(UnitName.ParentName, cols.Columns);
            Assert.Equal(1, unit);

            foreach (double reading in new[] { 2.25, 9.5 })
            {
                var insert = new QryBuilder();
                insert.Insert(ReadingUnit.ParentName);
                insert.Columns(ReadingUnit, Value);
                insert.InsertValues(unit + ", " + SqLiteFunc.FormatValue(reading, 2));
                Assert.True(db.AppendTable(insert.Query()) > 0);
            }

            var update = new QryBuilder();
            update.Update(UnitName.ParentName);
            update.Set(new List<ColumnValuePair> { new ColumnValuePair(UnitName, "Unit 'A'") });
            update.Where(UnitID.FullName + " = " + unit);
            db.UpdateTable(update.Query());

            var select = new QryBuilder();
            select.Select(Value.ParentName);
            select.Columns(UnitName, Made, Value);
            select.LeftJoin(new ColumnPair(ReadingUnit, UnitID));
            select.Where(Value.FullName + " > 1");
            select.OrderBy(new OrderColumns(Value, ColumnDir.Desc));
            DataTable dt = db.GetDataTable(select.Query());

            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("Unit 'A'", dt.Rows[0]["Name"]);
            Assert.Equal(9.5, Convert.ToDouble(dt.Rows[0]["Value"]));
            Assert.Equal(2.25, Convert.ToDouble(dt.Rows[1]["Value"]));
            Assert.Equal(made, dt.Rows[1]["Made"]);
        }
    }
}
