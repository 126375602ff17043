/*
 * Defines the SQLite tables of the viewer database as nested static classes of TableColumns
 * descriptors, and upgrades a database file step by step from the schema number it stores up to
 * LATEST_VERSION. UpdateSchema runs the work inside a wait window, where UpdateSchemaVersions
 * hands a progress callback to _UpdateSchema. _UpdateSchema reads the stored number and calls the
 * one matching UpdateSchemaToVersionN step. Each step makes its table changes through the
 * SqLiteInterface helpers, threading one success flag by reference. Only when that flag is true
 * and the new number is stored does the step call _UpdateSchema again, so the steps run in strict
 * numeric order by recursion. Exception messages from any step collect in the shared Errors
 * builder.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DraroRio;
using SqLiteInterface;
using WaitWindow;
using static SqLiteInterface.QryBuilder;
using static SqLiteInterface.Schema;
using static SqLiteInterface.Schema.SQLiteTypes;

namespace DraroRio.Database
{
    /// <summary>
    /// Class to manage the database schema, to update where necessary, eventually starting from an empty database.
    /// </summary>
    public static class DbSchema
    {
        #region PROPERTIES

        /// <summary>
        /// Highest schema number this class can produce. Every progress message shows it as the
        /// "of" figure, and the version 26 step stores it. Raising it calls for a new case in
        /// _UpdateSchema and a matching step, because a stored value with no case ends the chain
        /// without doing anything.
        /// </summary>
        private const int LATEST_VERSION = 26;
        /// <summary>
        /// Prefix of each progress line. With the step number and LATEST_VERSION appended it reads,
        /// for step 5, "Updating Viewer Suite database to version 5 of 26".
        /// </summary>
        private const string strUpdateMessage = "Updating Viewer Suite database to version ";

        #region TABLE DEFINITIONS

        /// <summary>
        /// Table of products.
        /// </summary>
        public static class tblProduct
        {
            /// <summary>
            /// Static field initialisers run in the order written, so TableName must stay above the
            /// columns that pass it in; moved below them, each column would receive a null table
            /// name. The same holds in every table class here.
            /// </summary>
            public static readonly string TableName = "tblProduct";

            /// <summary>
            /// PrimaryKeyManual comes from SqLiteInterface.Schema through the static using.
            /// tblRoll.ProductID refers to the IDs of this table.
            /// </summary>
            public static readonly TableColumns ProductID = new TableColumns(TableName, "ProductID", PrimaryKeyManual);
            public static readonly TableColumns Product = new TableColumns(TableName, "Product", VarChar);
        }
        /// <summary>
        /// Report type codes written to tblRoll.ReportType. The version 5 step stamps
        /// REPORT_TYPE_PROFILE onto every roll present at that time, because its update has no
        /// WHERE clause.
        /// </summary>
        public const byte REPORT_TYPE_PROFILE = (byte)0x01;
        public const byte REPORT_TYPE_STATIC = (byte)0x02;

        /// <summary>
        /// Customers referenced by tblRoll.CustomerID up to version 25 and by tblOrders.CustomerID
        /// from version 26 on. The version 2 step brings the table in through its two AddColumn
        /// calls.
        /// </summary>
        public static class tblCustomer
        {
            public static readonly string TableName = "tblCustomer";

            public static readonly TableColumns CustomerID = new TableColumns(TableName, "CustomerID", PrimaryKeyManual);
            public static readonly TableColumns Customer = new TableColumns(TableName, "Customer", VarChar);
        }

        /// <summary>
        /// Holds the column set of tblRoll across all schema versions at once. Several steps
        /// rebuild the table and choose which of these columns to recreate, so a field here does
        /// not mean the column exists in the latest schema. The Obsolete members are still named by
        /// the older steps, which use them to read and move legacy data.
        /// </summary>
        public static class tblRoll
        {
            public static readonly string TableName = "tblRoll";

            public static readonly TableColumns RollID = new TableColumns(TableName, "RollID", PrimaryKeyManual);
            /// <summary>
            /// ForeignKey builds the column type from an Integer plus the referenced table and
            /// column. Both names are taken from tblProduct's own members, so a rename there
            /// carries through. CREATE_INDEX with ALLOW_DUPLICATES is the pattern used throughout
            /// for links from many rows to one.
            /// </summary>
            public static readonly TableColumns ProductID = new TableColumns(TableName, "ProductID", ForeignKey(Integer, tblProduct.TableName, tblProduct.ProductID.Name), CREATE_INDEX, ALLOW_DUPLICATES);
            /// <summary>
            /// Still read by the version 26 step, where MAX of this column becomes the customer of
            /// each new order before the rebuilt tblRoll leaves the column out.
            /// </summary>
            [Obsolete("CustomerID deprecated, use tblOrders.")]
            public static readonly TableColumns CustomerID = new TableColumns(TableName, "CustomerID",
                ForeignKey(Integer, tblCustomer.TableName, tblCustomer.CustomerID.Name), CREATE_INDEX, ALLOW_DUPLICATES);
            [Obsolete("OrderNo deprecated, use tblOrders.")]
            public static readonly TableColumns OrderNo = new TableColumns(TableName, "OrderNo", VarChar);
            public static readonly TableColumns ReelNo = new TableColumns(TableName, "ReelNo", VarChar);
            public static readonly TableColumns Length = new TableColumns(TableName, "Length", VarChar);
            public static readonly TableColumns Width = new TableColumns(TableName, "Width", VarChar);
            public static readonly TableColumns ZeroIndicator = new TableColumns(TableName, "ZeroIndicator", VarChar);
            public static readonly TableColumns MaxIndicator = new TableColumns(TableName, "MaxIndicator", VarChar);
            public static readonly TableColumns TrendUnits = new TableColumns(TableName, "TrendUnits", VarChar);
            public static readonly TableColumns ProfileUnits = new TableColumns(TableName, "ProfileUnits", VarChar);
            [Obsolete("Recipe deprecated, use tblRecipeNames.")]
            public static readonly TableColumns Recipe = new TableColumns(TableName, "Recipe", VarChar);
            /// <summary>
            /// Written with the SQLiteTypes prefix, which keeps it apart from System.DateTime, also
            /// brought in by the using System directive.
            /// </summary>
            public static readonly TableColumns Created = new TableColumns(TableName, "Created", SQLiteTypes.DateTime);
            public static readonly TableColumns ReportTitle = new TableColumns(TableName, "ReportTitle", VarChar);
            /// <summary>
            /// Added in version 5. Version 11 uses it to choose which old readings are migrated as
            /// profile rows and which as static rows.
            /// </summary>
            public static readonly TableColumns ReportType = new TableColumns(TableName, "ReportType", Integer, CREATE_INDEX, ALLOW_DUPLICATES);
            /// <summary>
            /// Refers to tblFrames, declared further down. This works because each nested class
            /// initialises its own static fields before they are read. Version 9 fills it from one
            /// reading of each roll, and the tblRoll rebuilds from version 13 on do not recreate
            /// it.
            /// </summary>
            public static readonly TableColumns FrameID = new TableColumns(TableName, "FrameID",
                ForeignKey(Integer, tblFrames.TableName, tblFrames.FrameID.Name), CREATE_INDEX, ALLOW_DUPLICATES);
            /// <summary>
            /// Added in version 10 and first filled by copying FrameID, because the tblUnit rows
            /// take over the frame IDs unchanged.
            /// </summary>
            public static readonly TableColumns UnitID = new TableColumns(TableName, "UnitID",
                ForeignKey(Integer, tblUnit.TableName, tblUnit.UnitID.Name), CREATE_INDEX, ALLOW_DUPLICATES);
            /// <summary>
            /// A plain Integer rather than a ForeignKey. tblRecipeNames numbers recipes separately
            /// within each unit, so a recipe is identified only by this value and the roll's UnitID
            /// taken together, as the version 12 lookup does.
            /// </summary>
            public static readonly TableColumns RecipeID = new TableColumns(TableName, "RecipeID", Integer, CREATE_INDEX,
                ALLOW_DUPLICATES);
            [Obsolete("OrderedRolls deprecated, use tblOrders.")]
            public static readonly TableColumns OrderedRolls = new TableColumns(TableName, "OrderedRolls", Int, false, true, false, 0);
            [Obsolete("RollsCompleted deprecated, use tblOrders or ItemNo.")]
            public static readonly TableColumns RollsCompleted = new TableColumns(TableName, "RollsCompleted", Int, false, true, false, 0);
            /// <summary>
            /// Filled during version 26 by matching each roll to its new tblOrders row, then
            /// carried into the rebuilt tblRoll.
            /// </summary>
            public static readonly TableColumns OrderID = new TableColumns(TableName, "OrderID",
                ForeignKey(Integer, tblOrders.TableName, tblOrders.OrderID.Name), CREATE_INDEX, ALLOW_DUPLICATES);
            /// <summary>
            /// Created only in the version 26 rebuild, where each roll's old RollsCompleted value
            /// is copied into it.
            /// </summary>
            public static readonly TableColumns ItemNo = new TableColumns(TableName, "ItemNo", Int, false, true, false, 0);
        }

        /// <summary>
        /// Replaced by tblUnit from version 10, which copies this table's rows with the same IDs.
        /// </summary>
        public static class tblFrames
        {
            public static readonly string TableName = "tblFrames";

            public static readonly TableColumns FrameID = new TableColumns(TableName, "FrameID", PrimaryKeyManual);
            /// <summary>
            /// The version 3 step refills the rebuilt table with one row per connection, which
            /// keeps that insert within this uniqueness rule.
            /// </summary>
            public static readonly TableColumns FrameConnection = new TableColumns(TableName, "FrameConnection", VarChar, CREATE_INDEX, UNIQUE_COLUMN);
            public static readonly TableColumns FrameName = new TableColumns(TableName, "FrameName", VarChar);
        }

        /// <summary>
        /// Readings per roll. The table is dropped and recreated across versions 10 and 11 and
        /// again in version 20, each time from a copy. The rebuild steps name the columns they
        /// keep, so a field here is present in the database only once some step adds it.
        /// </summary>
        public static class tblReadings
        {
            public static readonly string TableName = "tblReadings";

            public static readonly TableColumns ReadingID = new TableColumns(TableName, "ReadingID", PrimaryKeyManual);
            public static readonly TableColumns RollID = new TableColumns(TableName, "RollID",
                ForeignKey(Integer, tblRoll.TableName, tblRoll.RollID.Name), CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns Average = new TableColumns(TableName, "Average", Real);
            public static readonly TableColumns MaxLimit = new TableColumns(TableName, "MaxLimit", Real);
            public static readonly TableColumns MinLimit = new TableColumns(TableName, "MinLimit", Real);
            public static readonly TableColumns MaxAlert = new TableColumns(TableName, "MaxAlert", Real);
            public static readonly TableColumns MinAlert = new TableColumns(TableName, "MinAlert", Real);
            public static readonly TableColumns MaxRange = new TableColumns(TableName, "MaxRange", Real);
            public static readonly TableColumns MinRange = new TableColumns(TableName, "MinRange", Real);
            /// <summary>
            /// Only the early schema carries this column. Version 10 reads it to seed
            /// tblChannelNames, and the version 11 rebuild does not recreate it.
            /// </summary>
            public static readonly TableColumns Constituent = new TableColumns(TableName, "Constituent", VarChar, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns ReadingTime = new TableColumns(TableName, "ReadingTime", SQLiteTypes.DateTime);
            public static readonly TableColumns Target = new TableColumns(TableName, "Target", Real);
            public static readonly TableColumns WebPosition = new TableColumns(TableName, "WebPosition", Real);
            public static readonly TableColumns FrameID = new TableColumns(TableName, "FrameID",
                ForeignKey(Integer, tblFrames.TableName, tblFrames.FrameID.Name), CREATE_INDEX, ALLOW_DUPLICATES);
            /// <summary>
            /// Set to ReadingChannel.eChannelA1 for every row migrated in version 11. From version
            /// 20 it is created together with RollID through AddColumnsJointIndex.
            /// </summary>
            public static readonly TableColumns ChannelNo = new TableColumns(TableName, "ChannelNo", Int, CREATE_INDEX,
                ALLOW_DUPLICATES);
            /// <summary>
            /// Marks a reading as profile or static. Version 11 derives the value from the
            /// ReportType of the owning roll.
            /// </summary>
            public static readonly TableColumns ReadingType = new TableColumns(TableName, "ReadingType", Integer, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns WebLength = new TableColumns(TableName, "WebLength", VarChar);
            public static readonly TableColumns Status = new TableColumns(TableName, "Status", VarChar);
        }
        /// <summary>
        /// Channel names per unit. Version 10 builds the table with CreateTableSpecial from UnitID
        /// and ChannelNo, then adds ChannelName.
        /// </summary>
        public static class tblChannelNames
        {
            public static readonly string TableName = "tblChannelNames";

            public static readonly TableColumns UnitID = new TableColumns(TableName, "UnitID",
                ForeignKey(Integer, tblUnit.TableName, tblUnit.UnitID.Name), CREATE_INDEX, ALLOW_DUPLICATES, true);
            public static readonly TableColumns ChannelNo = new TableColumns(TableName, "ChannelNo", Int, CREATE_INDEX,
                ALLOW_DUPLICATES, true);
            public static readonly TableColumns ChannelName = new TableColumns(TableName, "ChannelName", VarChar);

        }

        /// <summary>
        /// Per-zone values of a reading. Version 1 hands ReadingID and ZoneNumber to
        /// CreateTableSpecial as the pair the table is built around. Every column this class passes
        /// to CreateTableSpecial is constructed with a final true argument, as these two are.
        /// </summary>
        public static class tblZones
        {
            public static readonly string TableName = "tblZones";

            public static readonly TableColumns ReadingID = new TableColumns(TableName, "ReadingID",
                ForeignKey(Integer, tblReadings.TableName, tblReadings.ReadingID.Name), CREATE_INDEX, ALLOW_DUPLICATES, true);
            public static readonly TableColumns ZoneNumber = new TableColumns(TableName, "ZoneNumber", Int, false, true, true);
            public static readonly TableColumns ZoneValue = new TableColumns(TableName, "ZoneValue", Real);
            public static readonly TableColumns Distance = new TableColumns(TableName, "Distance", Real);
            public static readonly TableColumns AxisVal = new TableColumns(TableName, "AxisVal", VarChar);
        }

        /// <summary>
        /// Created column by column in version 1, with its own manual primary key.
        /// </summary>
        public static class tblZoneTrans
        {
            public static readonly string TableName = "tblZoneTrans";
            public static readonly TableColumns ZoneTransID = new TableColumns(TableName, "ZoneTransID", PrimaryKeyManual);
            /// <summary>
            /// Spells the table and column names as literals instead of using tblRoll.TableName and
            /// tblRoll.RollID.Name, so a rename in tblRoll would not reach this reference.
            /// </summary>
            public static readonly TableColumns RollID = new TableColumns(TableName, "RollID",
                ForeignKey(Integer, "tblRoll", "RollID"), CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns Distance = new TableColumns(TableName, "Distance", Real);
        }

        /// <summary>
        /// Created in version 12 to hold the recipe names moved out of tblRoll. RecipeID counts
        /// from 1 separately within each UnitID, which is why the two columns are passed together
        /// to CreateTableSpecial.
        /// </summary>
        public static class tblRecipeNames
        {
            public static readonly string TableName = "tblRecipeNames";
            public static readonly TableColumns RecipeID = new TableColumns(TableName, "RecipeID", Int, false, true, true);
            public static readonly TableColumns UnitID = new TableColumns(TableName, "UnitID", Int, false, true, true);
            public static readonly TableColumns RecipeName = new TableColumns(TableName, "RecipeName", VarChar);
        }

        /// <summary>
        /// Recipe settings per frame and channel. Version 3 creates the table from RecipeID,
        /// FrameID and ChannelID, and version 4 adds ZoneWidth_mm.
        /// </summary>
        public static class tblRecipe
        {
            public static readonly string TableName = "tblRecipe";
            public static readonly TableColumns RecipeID = new TableColumns(TableName, "RecipeID", Int, false, true, true);
            public static readonly TableColumns FrameID = new TableColumns(TableName, "FrameID", Int, false, true, true);
            public static readonly TableColumns ChannelID = new TableColumns(TableName, "ChannelID", Int, false, true,
                true);
            public static readonly TableColumns Zones = new TableColumns(TableName, "Zones", Int);
            public static readonly TableColumns Target = new TableColumns(TableName, "Target", Real);
            public static readonly TableColumns RangeHi = new TableColumns(TableName, "RangeHi", Real);
            public static readonly TableColumns RangeLo = new TableColumns(TableName, "RangeLo", Real);
            public static readonly TableColumns AlarmHi = new TableColumns(TableName, "AlarmHi", Real);
            public static readonly TableColumns AlarmLo = new TableColumns(TableName, "AlarmLo", Real);
            public static readonly TableColumns AlertHi = new TableColumns(TableName, "AlertHi", Real);
            public static readonly TableColumns AlertLo = new TableColumns(TableName, "AlertLo", Real);
            public static readonly TableColumns ZoneWidth_mm = new TableColumns(TableName, "ZoneWidth_mm", Real);
        }

        /// <summary>
        /// Custom report rows per roll. Version 24 creates the table with RollID and RowNumber as
        /// its CreateTableSpecial pair.
        /// </summary>
        public static class tblCustomReport
        {
            public static readonly string TableName = "tblCustomReport";
            public static readonly TableColumns RollID = new TableColumns(TableName, "RollID",
                ForeignKey(Integer, tblRoll.TableName, tblRoll.RollID.Name), CREATE_INDEX, ALLOW_DUPLICATES, true);
            public static readonly TableColumns RowNumber = new TableColumns(TableName, "RowNumber", Int, false, true, true);
            public static readonly TableColumns ParamType = new TableColumns(TableName, "ParamType", Int);
            public static readonly TableColumns ParamName = new TableColumns(TableName, "ParamName", VarChar);
            public static readonly TableColumns ParamData = new TableColumns(TableName, "ParamData", VarChar);
        }

        /// <summary>
        /// Orders split out of tblRoll in version 26. The version 26 insert makes one row per
        /// distinct order number, plus rows for rolls that had no number.
        /// </summary>
        public static class tblOrders
        {
            public static readonly string TableName = "tblOrders";
            /// <summary>
            /// The version 26 insert leaves OrderID out of its column list, so each order's ID
            /// comes from this auto key column.
            /// </summary>
            public static readonly TableColumns OrderID = new TableColumns(TableName, "OrderID", PrimaryKeyAuto, CREATE_INDEX, true);
            public static readonly TableColumns CustomerID = new TableColumns(TableName, "CustomerID",
                ForeignKey(Integer, tblCustomer.TableName, tblCustomer.CustomerID.Name), CREATE_INDEX, ALLOW_DUPLICATES);
            /// <summary>
            /// Marked UNIQUE_COLUMN, which the version 26 insert respects by grouping on OrderNo.
            /// Rows with a NULL number do not clash with one another, because SQLite unique indexes
            /// accept any number of NULLs.
            /// </summary>
            public static readonly TableColumns OrderNo = new TableColumns(TableName, "OrderNo", VarChar, CREATE_INDEX, UNIQUE_COLUMN);
            public static readonly TableColumns OrderedRolls = new TableColumns(TableName, "OrderedRolls", Int, false, true, false, 0);
            public static readonly TableColumns RollsCompleted = new TableColumns(TableName, "RollsCompleted", Int, false, true, false, 0);
        }

        /// <summary>
        /// v14 - REMOVED the two tables tblCalibration and tblConstituentData
        /// </summary>
        public static class tblCalibration
        {
            /// <summary>
            /// Despite the summary, version 15 recreates this table and version 19 rebuilds it.
            /// From version 19, CalDbID becomes the identity that other tables point at.
            /// </summary>
            public static readonly string TableName = "tblCalibration";
            /// <summary>
            /// Added only in the version 19 rebuild. The copy-back insert leaves it out, so
            /// existing calibrations receive fresh values from this auto key column.
            /// </summary>
            public static readonly TableColumns CalDbID = new TableColumns(TableName, "CalDbID", PrimaryKeyAuto);
            public static readonly TableColumns CalibrationID = new TableColumns(TableName, "CalibrationID", Integer, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns UnitID = new TableColumns(TableName, "UnitID", Integer, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns CalibrationName = new TableColumns(TableName, "CalibrationName", VarChar);
            public static readonly TableColumns CEF = new TableColumns(TableName, "CEF", VarChar);
            public static readonly TableColumns Offset = new TableColumns(TableName, "Offset", Real);
        }
        /// <summary>
        /// v14 - REMOVED the two tables tblCalibration, tblConstituentData
        /// </summary>
        public static class tblConstituentData
        {
            public static readonly string TableName = "tblConstituentData";
            /// <summary>
            /// From version 19 this holds the CalDbID of the matching calibration. It replaces the
            /// CalibrationID and UnitID pair that version 15 used to build the table.
            /// </summary>
            public static readonly TableColumns CalDbID = new TableColumns(TableName, "CalDbID", Integer, false, true, true);
            public static readonly TableColumns ConstituentID = new TableColumns(TableName, "ConstituentID", Integer, false, true, true);
            public static readonly TableColumns Span = new TableColumns(TableName, "Span", Real);
            public static readonly TableColumns Zero = new TableColumns(TableName, "Zero", Real);
            public static readonly TableColumns RangeHi = new TableColumns(TableName, "RangeHi", Real);
            public static readonly TableColumns RangeLo = new TableColumns(TableName, "RangeLo", Real);
            public static readonly TableColumns AlarmHi = new TableColumns(TableName, "AlarmHi", Real);
            public static readonly TableColumns AlarmLo = new TableColumns(TableName, "AlarmLo", Real);
            public static readonly TableColumns AlertHi = new TableColumns(TableName, "AlertHi", Real);
            public static readonly TableColumns AlertLo = new TableColumns(TableName, "AlertLo", Real);
        }

        /// <summary>
        /// A tree of product group nodes per unit. ParentNodeID links a node to its parent, and
        /// from version 19 ProdDbID holds a calibration's CalDbID.
        /// </summary>
        public static class tblProductGroups
        {
            public static readonly string TableName = "tblProductGroups";
            public static readonly TableColumns NodeID = new TableColumns(TableName, "NodeID", PrimaryKeyAuto);
            public static readonly TableColumns UnitID = new TableColumns(TableName, "UnitID", Integer, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns NodeName = new TableColumns(TableName, "NodeName", VarChar);
            public static readonly TableColumns ParentNodeID = new TableColumns(TableName, "ParentNodeID", Integer, CREATE_INDEX, ALLOW_DUPLICATES);
            /// <summary>
            /// Created in the version 19 rebuild from the temporary TempID2 values. It is then
            /// reset to 0 on nodes whose NodeType equals enNodeType.ProdDbID.
            /// </summary>
            public static readonly TableColumns ProdDbID = new TableColumns(TableName, "ProdDbID", Integer, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns NodeType = new TableColumns(TableName, "NodeType", Integer, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns BranchLevel = new TableColumns(TableName, "BranchLevel", Integer, CREATE_INDEX, ALLOW_DUPLICATES);
        }

        /// <summary>
        /// Created in version 10 with a manual VersionID key.
        /// </summary>
        public static class tblAppVersions
        {
            public static readonly string TableName = "tblAppVersions";
            public static readonly TableColumns VersionID = new TableColumns(TableName, "VersionID", PrimaryKeyManual);
            public static readonly TableColumns Version = new TableColumns(TableName, "Version", VarChar);
            public static readonly TableColumns UpgradeDate = new TableColumns(TableName, "UpgradeDate", SQLiteTypes.DateTime);
        }

        /// <summary>
        /// Units that take over from tblFrames. Version 10 copies each frame into a row with the
        /// same ID, and version 15 adds CalIndex with every existing row set to 0.
        /// </summary>
        public static class tblUnit
        {
            public static readonly string TableName = "tblUnit";
            public static readonly TableColumns UnitID = new TableColumns(TableName, "UnitID", PrimaryKeyManual);
            /// <summary>
            /// The version 10 copy leaves this column empty for migrated units. The unique marking
            /// allows that, because SQLite unique indexes accept any number of NULLs.
            /// </summary>
            public static readonly TableColumns UnitSerialNo = new TableColumns(TableName, "UnitSerialNo", VarChar, CREATE_INDEX, UNIQUE_COLUMN);
            public static readonly TableColumns UnitConnection = new TableColumns(TableName, "UnitConnection", VarChar, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns UnitType = new TableColumns(TableName, "UnitType", Int, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns UnitName = new TableColumns(TableName, "UnitName", VarChar, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns FileNameIndex = new TableColumns(TableName, "FileNameIndex", Int);
            public static readonly TableColumns CalIndex = new TableColumns(TableName, "CalIndex", Int);
        }

        /// <summary>
        /// Communication log lines. The table is created in version 10, rebuilt empty in versions
        /// 21 and 22, and dropped in version 23; none of these steps copies its rows.
        /// </summary>
        public static class tblComms
        {
            public static readonly string TableName = "tblComms";
            /// <summary>
            /// Only the version 22 layout includes this column, as the first of three columns
            /// passed to AddColumnsJointIndex with UnitID and LogTime.
            /// </summary>
            public static readonly TableColumns CommsID = new TableColumns(TableName, "CommsID", PrimaryKeyAuto, CREATE_INDEX, true);
            public static readonly TableColumns AppVersionID = new TableColumns(TableName, "AppVersionID", Int);
            public static readonly TableColumns UnitID = new TableColumns(TableName, "UnitID", Int, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns LogTime = new TableColumns(TableName, "LogTime", SQLiteTypes.DateTime, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns Message = new TableColumns(TableName, "Message", VarChar);
            public static readonly TableColumns Prelines = new TableColumns(TableName, "Prelines", Int);
            public static readonly TableColumns PostLines = new TableColumns(TableName, "PostLines", Int);
        }

        /// <summary>
        /// Maps product definitions to file names. Versions 16 and 18 build the table around inline
        /// ProductID and UnitID columns. Version 19 replaces those with ProdDbIdID, the CalDbID of
        /// the matching calibration.
        /// </summary>
        public static class tblFilenames
        {
            public static readonly string TableName = "tblFilenames";
            /// <summary>
            /// Filled in version 19 from TempID1, so it holds CalDbID values. Rows without a
            /// matching calibration are deleted before that copy is made.
            /// </summary>
            public static readonly TableColumns ProdDbIdID = new TableColumns(TableName, "ProdDbIdID", Integer, false, true, true);
            public static readonly TableColumns ProductType = new TableColumns(TableName, "ProductType", Integer, false, true, true);
            public static readonly TableColumns Filename = new TableColumns(TableName, "Filename", VarChar);
        }

        /// <summary>
        /// Temporary table of old and new indexes.
        /// </summary>
        public static class tblReIndex
        {
            public static readonly string TableName = "tblReIndex";
            public static readonly TableColumns OldIndex = new TableColumns(TableName, "OldIndex", Int, CREATE_INDEX, ALLOW_DUPLICATES);
            public static readonly TableColumns NewIndex = new TableColumns(TableName, "NewIndex", Int, CREATE_INDEX, ALLOW_DUPLICATES);
        }
        #endregion TABLE DEFINITIONS

        #endregion PROPERTIES

        #region METHODS

        #region PUBLIC METHODS

        /// <summary>
        /// Schema Version method synchronises version in the database file with the SqLiteInterface class.
        /// </summary>
        public static void UpdateSchema()
        {
            // Hands UpdateSchemaVersions to the wait window as its work, with this text shown
            // first. The handler stores a bool in e.Result, which is the type the cast on the next
            // line expects back.
            var result = WaitWindow.WaitWindow.Show(UpdateSchemaVersions, "Updating Viewer Suite database schema. Please wait!");
            var blSuccess = (bool)result;
        }

        private static void UpdateSchemaVersions(object sender, WaitWindowEventArgs e)
        {
            // Starts true because every step folds its own results into this flag. Once a helper
            // reports failure, no further step is started.
            bool blSuccess = true;
            // Progress text goes to the wait window's Message. Each step updates it before
            // starting work.
            Action<string> message = x => e.Window.Message = x;
            // The flag is passed by reference, so every recursive step down the chain writes into
            // this one local. Its final value is what ends up in e.Result.
            _UpdateSchema(ref blSuccess, message);
            // The handler reports through e.Result rather than a return value, and UpdateSchema
            // reads it back from the wait window.
            e.Result = blSuccess;
        }

        private static void _UpdateSchema(ref bool blSuccess, Action<string> message)
        {
            // Created on first use and not replaced afterwards, so messages from earlier runs in
            // the same process stay in the builder.
            if (Errors == null) Errors = new StringBuilder();

            // GetSchemaVersion comes from the SqLiteInterface.Schema static import. The number it
            // returns alone decides which step runs next.
            var intVersion = GetSchemaVersion();

            // Exactly one step runs per call, and that step calls back here after storing its
            // number. A database at version 10 therefore runs steps 11 through 26 in turn, each
            // one level deeper in the call stack. Values outside 0 to 25 match no case, and the
            // method returns with nothing done.
            switch (intVersion)
            {
                case 00: // No schema version setting. Starting from scratch!
                    UpdateSchemaToVersion1(ref blSuccess, message);
                    break;
                case 01: // Update Schema to version 2
                    UpdateSchemaToVersion2(ref blSuccess, message);
                    break;
                case 02: // Update Schema to version 3
                    UpdateSchemaToVersion3(ref blSuccess, message);
                    break;
                case 03: // Update Schema to version 4
                    UpdateSchemaToVersion4(ref blSuccess, message);
                    break;
                case 04: // Update Schema schema to version 5
                    UpdateSchemaToVersion5(ref blSuccess, message);
                    break;
                case 05: // Update Schema schema to version 6
                    UpdateSchemaToVersion6(ref blSuccess, message);
                    break;
                case 06: // Update Schema schema to version 7
                    UpdateSchemaToVersion7(ref blSuccess, message);
                    break;
                case 07: // Update Schema schema to version 8
                    UpdateSchemaToVersion8(ref blSuccess, message);
                    break;
                case 08: // Update Schema schema to version 9
                    UpdateSchemaToVersion9(ref blSuccess, message);
                    break;
                case 09: // Update Schema schema to version 10
                    UpdateSchemaToVersion10(ref blSuccess, message);
                    break;
                case 10: // Update Schema schema to version 11
                    UpdateSchemaToVersion11(ref blSuccess, message);
                    break;
                case 11: // Update Schema schema to version 12
                    UpdateSchemaToVersion12(ref blSuccess, message);
                    break;
                case 12: // Update Schema schema to version 13
                    UpdateSchemaToVersion13(ref blSuccess, message);
                    break;
                case 13: //v14
                    UpdateSchemaToVersion14(ref blSuccess, message);
                    break;
                case 14: //v15
                    UpdateSchemaToVersion15(ref blSuccess, message);
                    break;
                case 15: //v16
                    UpdateSchemaToVersion16(ref blSuccess, message);
                    break;
                case 16: //v17
                    UpdateSchemaToVersion17(ref blSuccess, message);
                    break;
                case 17: //v18
                    UpdateSchemaToVersion18(ref blSuccess, message);
                    break;
                case 18: //v19
                    UpdateSchemaToVersion19(ref blSuccess, message);
                    break;
                case 19: //v20
                    UpdateSchemaToVersion20(ref blSuccess, message);
                    break;
                case 20: //v21
                    UpdateSchemaToVersion21(ref blSuccess, message);
                    break;
                case 21: //v22
                    UpdateSchemaToVersion22(ref blSuccess, message);
                    break;
                case 22: //v23
                    UpdateSchemaToVersion23(ref blSuccess, message);
                    break;
                case 23: //v24
                    UpdateSchemaToVersion24(ref blSuccess, message);
                    break;
                case 24: //v25
                    UpdateSchemaToVersion25(ref blSuccess, message);
                    break;
                case 25: //v26
                    UpdateSchemaToVersion26(ref blSuccess, message);
                    break;
            }
        }

        private static void UpdateSchemaToVersion1(ref bool blSuccess, Action<string> message)
        {
            // Builds the first schema from nothing. No transaction is opened here, so this method
            // does not roll back whatever the helpers did before a failure.
            var currentVersion = 1;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                // Each helper takes the running flag, and its result is written back to it. No
                // separate create-table call appears: apart from tblZones, each table here is
                // defined entirely by its sequence of AddColumn calls.
                blSuccess = AddColumn(blSuccess, tblProduct.ProductID);
                blSuccess = AddColumn(blSuccess, tblProduct.Product);
                blSuccess = AddColumn(blSuccess, tblRoll.RollID);
                blSuccess = AddColumn(blSuccess, tblRoll.ProductID);
                blSuccess = AddColumn(blSuccess, tblRoll.OrderNo);
                blSuccess = AddColumn(blSuccess, tblRoll.ReelNo);
                blSuccess = AddColumn(blSuccess, tblRoll.Length);
                blSuccess = AddColumn(blSuccess, tblRoll.Width);
                blSuccess = AddColumn(blSuccess, tblRoll.ZeroIndicator);
                blSuccess = AddColumn(blSuccess, tblRoll.MaxIndicator);
                blSuccess = AddColumn(blSuccess, tblRoll.TrendUnits);
                blSuccess = AddColumn(blSuccess, tblRoll.ProfileUnits);
                blSuccess = AddColumn(blSuccess, tblRoll.Recipe);
                blSuccess = AddColumn(blSuccess, tblFrames.FrameID);
                blSuccess = AddColumn(blSuccess, tblFrames.FrameConnection);
                blSuccess = AddColumn(blSuccess, tblFrames.FrameName);
                blSuccess = AddColumn(blSuccess, tblReadings.ReadingID);
                blSuccess = AddColumn(blSuccess, tblReadings.RollID);
                blSuccess = AddColumn(blSuccess, tblReadings.Average);
                blSuccess = AddColumn(blSuccess, tblReadings.MaxLimit);
                blSuccess = AddColumn(blSuccess, tblReadings.MinLimit);
                blSuccess = AddColumn(blSuccess, tblReadings.FrameID);
                blSuccess = AddColumn(blSuccess, tblReadings.Constituent);
                blSuccess = AddColumn(blSuccess, tblReadings.ReadingTime);
                // tblZones is the one table in this step started through CreateTableSpecial, built
                // around ReadingID and ZoneNumber. The remaining zone columns are added
                // afterwards.
                blSuccess = CreateTableSpecial(blSuccess, tblZones.TableName, tblZones.ReadingID, tblZones.ZoneNumber);
                blSuccess = AddColumn(blSuccess, tblZones.ZoneValue);
                blSuccess = AddColumn(blSuccess, tblZones.Distance);
                blSuccess = AddColumn(blSuccess, tblZones.AxisVal);
                blSuccess = AddColumn(blSuccess, tblZoneTrans.ZoneTransID);
                blSuccess = AddColumn(blSuccess, tblZoneTrans.RollID);
                blSuccess = AddColumn(blSuccess, tblZoneTrans.Distance);
                // tblCalibration and tblConstituentData get only their early columns here. Version
                // 14 drops both tables, and version 15 recreates them in a wider form.
                blSuccess = AddColumn(blSuccess, tblCalibration.CalibrationID);
                blSuccess = AddColumn(blSuccess, tblCalibration.CalibrationName);
                blSuccess = AddColumn(blSuccess, tblConstituentData.ConstituentID);
                
                // These two columns have no field in tblConstituentData, so they are defined
                // inline with a Real type. They disappear when version 14 drops the table.
                var columnPrimaryKey = new TableColumns(tblConstituentData.TableName, "CalibrationID", Real, false, true, false);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey);
                var columnPrimaryKey2 = new TableColumns(tblConstituentData.TableName, "Damp", Real, false, true, false);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey2);
                
                blSuccess = AddColumn(blSuccess, tblConstituentData.Span);
                blSuccess = AddColumn(blSuccess, tblConstituentData.Zero);
                blSuccess = AddColumn(blSuccess, tblConstituentData.RangeHi);
                blSuccess = AddColumn(blSuccess, tblConstituentData.RangeLo);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlarmHi);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlarmLo);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlertHi);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlertLo);

                // The version number is stored only after every add has reported success.
                // SetSchemaVersion must also succeed before the chain moves on to version 2.
                if (blSuccess && SetSchemaVersion(currentVersion))
                    _UpdateSchema(ref blSuccess, message);
            }
            catch (Exception e)
            {
                // Any exception ends this step. Because the flag is cleared and no recursive call
                // is made, the whole chain ends with it, and the message is kept for the caller in
                // Errors.
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        private static void UpdateSchemaToVersion2(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 2;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                // Version 2 runs outside a transaction, like version 1. tblCustomer comes into
                // being through its two AddColumn calls below.
                blSuccess = AddColumn(blSuccess, tblRoll.Created);
                blSuccess = AddColumn(blSuccess, tblReadings.Target);
                blSuccess = AddColumn(blSuccess, tblCustomer.CustomerID);
                blSuccess = AddColumn(blSuccess, tblCustomer.Customer);
                // tblRoll.CustomerID is added after both tblCustomer columns, so the table it
                // references is defined first.
                blSuccess = AddColumn(blSuccess, tblRoll.CustomerID);
                blSuccess = AddColumn(blSuccess, tblRoll.ReportTitle);

                if (blSuccess && SetSchemaVersion(currentVersion))
                    _UpdateSchema(ref blSuccess, message);
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        private static void UpdateSchemaToVersion3(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 3;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                // This step and most of those after it run inside a transaction. The commit
                // happens only after the new version number is stored, so the data changes and the
                // number land together.
                blSuccess = BeginTransaction(blSuccess);
                // First stage of the tblFrames rebuild: the old rows are kept in tblFramesCopy
                // while tblFrames is dropped and redefined.
                blSuccess = CopyTable(blSuccess, tblFrames.TableName, "tblFramesCopy");
                // NewID is added to the copy only. It records, for each old frame, the ID that
                // frame receives in the rebuilt table.
                var columnPrimaryKey = new TableColumns("tblFramesCopy", "NewID", Integer);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey);
                blSuccess = DropTable(blSuccess, tblFrames.TableName);
                // Redefines tblFrames with FrameConnection marked unique, which is why the refill
                // below must collapse duplicate connections.
                blSuccess = AddColumn(blSuccess, tblFrames.FrameID);
                blSuccess = AddColumn(blSuccess, tblFrames.FrameConnection);
                blSuccess = AddColumn(blSuccess, tblFrames.FrameName);
                // FrameID is left out of the column list, so the rebuilt rows do not keep their
                // old IDs. The mapping from old IDs to new ones is recovered below through
                // FrameConnection.
                var dbQ = new QryBuilder();
                dbQ.Insert(tblFrames.TableName);
                dbQ.Columns(tblFrames.FrameConnection, tblFrames.FrameName);
                var targetInsert =
                    $"{tblFrames.FrameConnection.Name}, {tblFrames.FrameName.Name}";
                var cutFrom = "tblFramesCopy";
                dbQ.InsertSelect($"DISTINCT {targetInsert} from {cutFrom}");

                // Grouping by FrameConnection yields one row per connection, even where old frames
                // with the same connection had different names. For a bare column in a group,
                // SQLite decides which row's name survives.
                dbQ.GroupBy(tblFrames.FrameConnection.Name);
                blSuccess = RunCommand(blSuccess, dbQ.Query());

                var q = "UPDATE tblFramesCopy SET " +
                        $"NewID = (SELECT {tblFrames.TableName}.{tblFrames.FrameID.Name} " +
                        $"FROM {tblFrames.TableName} WHERE {tblFrames.TableName}.{tblFrames.FrameConnection.Name} = tblFramesCopy.{tblFrames.FrameConnection.Name} ) " +
                        $"WHERE EXISTS (SELECT * FROM {tblFrames.TableName} WHERE {tblFrames.TableName}.{tblFrames.FrameConnection.Name} = tblFramesCopy.{tblFrames.FrameConnection.Name} );";
                // Looks up each copied frame's new FrameID by its connection and stores it in
                // NewID. For example, old frames 5 and 9 that share one connection both get the ID
                // of the single rebuilt row for that connection.
                blSuccess = RunCommand(blSuccess, q);

                q = $"UPDATE tblReadings SET {tblReadings.FrameID.Name} = (SELECT tblFramesCopy.NewID FROM tblFramesCopy WHERE tblFramesCopy.FrameID = {tblReadings.TableName}.{tblReadings.FrameID.Name} ) " +
                    $"WHERE EXISTS ( SELECT * FROM tblFramesCopy WHERE tblFramesCopy.FrameID = {tblReadings.TableName}.{tblReadings.FrameID.Name} );";
                // Rewrites each reading's FrameID from old to new through the copy's FrameID and
                // NewID columns. Because of the EXISTS filter, readings whose frame is not in the
                // copy keep their value. In the example, readings on frame 5 or 9 now share one
                // ID.
                blSuccess = RunCommand(blSuccess, q);

                // The copy is dropped only after tblReadings has been remapped, because the remap
                // reads its pairs of old and new IDs.
                blSuccess = DropTable(blSuccess, cutFrom);

                // tblRecipe is new in this step, built around the RecipeID, FrameID and ChannelID
                // trio.
                blSuccess = CreateTableSpecial(blSuccess, tblRecipe.TableName, tblRecipe.RecipeID, tblRecipe.FrameID,
                    tblRecipe.ChannelID);
                blSuccess = AddColumn(blSuccess, tblRecipe.Zones);
                blSuccess = AddColumn(blSuccess, tblRecipe.Target);
                blSuccess = AddColumn(blSuccess, tblRecipe.RangeHi);
                blSuccess = AddColumn(blSuccess, tblRecipe.RangeLo);
                blSuccess = AddColumn(blSuccess, tblRecipe.AlarmHi);
                blSuccess = AddColumn(blSuccess, tblRecipe.AlarmLo);
                blSuccess = AddColumn(blSuccess, tblRecipe.AlertHi);
                blSuccess = AddColumn(blSuccess, tblRecipe.AlertLo);

                // The commit comes before the recursive call, so each version is saved on its own.
                // A failure in a later step can only roll back that later step.
                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        private static void UpdateSchemaToVersion4(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 4;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);
                // Adds the zone width column to tblRecipe. Nothing is written to existing rows.
                blSuccess = AddColumn(blSuccess, tblRecipe.ZoneWidth_mm);
                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }


        private static void UpdateSchemaToVersion5(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 5;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);
                blSuccess = AddColumn(blSuccess, tblRoll.ReportType);

                if (blSuccess)
                {
                    // All existing rolls should by definition be Profile type rolls
                    var query = $"UPDATE {tblRoll.TableName} SET {tblRoll.ReportType.Name} = {REPORT_TYPE_PROFILE};";
                    // The byte constant is interpolated into the SQL as its number.
                    blSuccess = RunCommand(blSuccess, query);
                }

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        private static void UpdateSchemaToVersion6(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 6;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);
                blSuccess = AddColumn(blSuccess, tblReadings.WebPosition);

                if (blSuccess)
                {
                    // New WebPosition column is initialised to zero
                    var query =
                        $"UPDATE {tblReadings.TableName} SET {tblReadings.WebPosition.Name} = 0;";
                    // After this update, no existing reading has a NULL WebPosition.
                    blSuccess = RunCommand(blSuccess, query);
                }

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        private static void UpdateSchemaToVersion7(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 7;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);
                blSuccess = AddColumn(blSuccess, tblReadings.MaxAlert);
                blSuccess = AddColumn(blSuccess, tblReadings.MinAlert);

                if (blSuccess)
                {
                    // Max alert is max limit - 20% of total range above max limit
                    // Min alert is min limit + 20% of total range above min limit
                    const string query = "UPDATE tblReadings SET MaxAlert = MaxLimit - ((MaxLimit - MinLimit) * 0.2), " +
                                         "MinAlert = MinLimit + ((MaxLimit - MinLimit) * 0.2) WHERE (MaxLimit IS NOT NULL AND MinLimit IS NOT NULL);";
                    // Worked example: MaxLimit 10 and MinLimit 0 give a span of 10, so MaxAlert =
                    // 10 - 2 = 8 and MinAlert = 0 + 2 = 2, both inside the limits. Rows missing
                    // either limit keep NULL alerts.
                    blSuccess = RunCommand(blSuccess, query);
                }

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        private static void UpdateSchemaToVersion8(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 8;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);
                blSuccess = AddColumn(blSuccess, tblReadings.MaxRange);
                blSuccess = AddColumn(blSuccess, tblReadings.MinRange);

                if (blSuccess)
                {
                    // Max range is max limit + 20% of total range between the limits
                    // Min range is min limit - 20% of total range between the limits
                    const string query = "UPDATE tblReadings SET MaxRange = MaxLimit + ((MaxLimit - MinLimit) * 0.2), " +
                                         "MinRange = MinLimit - ((MaxLimit - MinLimit) * 0.2) WHERE (MaxLimit IS NOT NULL AND MinLimit IS NOT NULL);";
                    // Worked example: MaxLimit 10 and MinLimit 0 give MaxRange = 10 + 2 = 12 and
                    // MinRange = 0 - 2 = -2. This widens the limits by a fifth of their span on
                    // each side. Rows with a NULL limit are skipped.
                    blSuccess = RunCommand(blSuccess, query);
                }

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        /// <summary>
        /// Method to update database schema version 9
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion9(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 9;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);
                //v9 - Add additional column to tblRoll
                blSuccess = AddColumn(blSuccess, tblRoll.FrameID);

                if (blSuccess)
                {
                    const string query = "UPDATE tblRoll SET FrameID = " +
                                         "\t(SELECT tblReadings.FrameID  FROM tblReadings WHERE tblReadings.RollID = tblRoll.RollID LIMIT 1);";
                    // Takes the FrameID of one reading per roll through LIMIT 1. With no ORDER BY,
                    // SQLite decides which reading is used. Rolls with no readings get NULL.
                    blSuccess = RunCommand(blSuccess, query);
                }

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }


        /// <summary>
        /// Updating Schema to version 10 - New tables and new columns added. 
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion10(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 10;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                // Version 10 creates tblAppVersions, tblUnit and tblComms, migrates frames into
                // units, and seeds the channel names. It also sets tblReadings aside for the
                // version 11 rebuild.
                blSuccess = BeginTransaction(blSuccess);

                #region v10 database changes - Create new tables

                // New table of application versions
                blSuccess = AddColumn(blSuccess, tblAppVersions.VersionID);
                blSuccess = AddColumn(blSuccess, tblAppVersions.Version);
                blSuccess = AddColumn(blSuccess, tblAppVersions.UpgradeDate);

                // New table of units to eclipse tblFrames
                blSuccess = AddColumn(blSuccess, tblUnit.UnitID);
                blSuccess = AddColumn(blSuccess, tblUnit.UnitSerialNo);
                blSuccess = AddColumn(blSuccess, tblUnit.UnitConnection);
                blSuccess = AddColumn(blSuccess, tblUnit.UnitType);
                blSuccess = AddColumn(blSuccess, tblUnit.UnitName);
                blSuccess = AddColumn(blSuccess, tblUnit.FileNameIndex);

                // New table of comms lines
                blSuccess = AddColumn(blSuccess, tblComms.AppVersionID);
                // tblComms gets no CommsID column here; that key appears only in the version 22
                // layout.
                blSuccess = AddColumn(blSuccess, tblComms.UnitID);
                blSuccess = AddColumn(blSuccess, tblComms.LogTime);
                blSuccess = AddColumn(blSuccess, tblComms.Message);
                blSuccess = AddColumn(blSuccess, tblComms.Prelines);
                blSuccess = AddColumn(blSuccess, tblComms.PostLines);

                #endregion v10

                // New column in tbllRoll
                blSuccess = AddColumn(blSuccess, tblRoll.UnitID);

                #region v10 Migrate data and populate new columns

                if (blSuccess) // Update tblUnit from tblFrames
                {
                    // Copy rows from tblFrames directly rather than loop and create records on-the-fly.
                    var qry = $"INSERT OR IGNORE INTO {tblUnit.TableName} ({tblUnit.UnitID.Name}, {tblUnit.UnitConnection.Name}, {tblUnit.UnitType.Name}, {tblUnit.UnitName.Name}, {tblUnit.FileNameIndex.Name}" +
                                $") SELECT {tblFrames.TableName}.{tblFrames.FrameID.Name}, {tblFrames.TableName}.{tblFrames.FrameConnection.Name}, 3, " +
                                $" {tblFrames.TableName}.{tblFrames.FrameName.Name}, 1 " +
                                $" FROM {tblFrames.TableName}; ";

                    // Each frame becomes a unit with the same ID, connection and name, with
                    // UnitType set to the literal 3 and FileNameIndex to 1. OR IGNORE skips any
                    // frame whose row the table's constraints would reject, instead of failing the
                    // step.
                    blSuccess = RunCommand(blSuccess, qry);
                }

                // Update tblRoll with matching unit ID's from FrameID columns
                if (blSuccess)
                {
                    var qry = $"UPDATE {tblRoll.TableName} SET {tblRoll.UnitID.Name} = {tblRoll.FrameID.Name};";
                    // This works because the units took the frame IDs unchanged above. A roll
                    // whose FrameID is NULL gets a NULL UnitID, and the version 13 rebuild later
                    // leaves such rolls out of tblRoll.
                    blSuccess = RunCommand(blSuccess, qry);
                }

                // New table of channel names per unit
                blSuccess = CreateTableSpecial(blSuccess, tblChannelNames.TableName, tblChannelNames.UnitID, tblChannelNames.ChannelNo);
                // ChannelName is added after the UnitID and ChannelNo pair passed to
                // CreateTableSpecial.
                blSuccess = AddColumn(blSuccess, tblChannelNames.ChannelName);

                if (blSuccess)
                {
                    var qry = @"INSERT OR IGNORE INTO tblChannelNames (UnitID, ChannelNo, ChannelName) " +
                              @"SELECT DISTINCT tblRoll.UnitID, 0 as ChannelNo, tblReadings.Constituent " +
                              @" FROM tblRoll " +
                              @" LEFT JOIN tblReadings on tblRoll.RollID = tblReadings.RollID " +
                              @"WHERE tblRoll.UnitID is not null;";
                    // Every row gets ChannelNo 0, so a unit whose rolls hold several constituent
                    // names yields several rows with the same UnitID and ChannelNo. OR IGNORE
                    // drops any row the table's constraints reject rather than failing. The LEFT
                    // JOIN lets a roll with no readings contribute a NULL name.
                    blSuccess = RunCommand(blSuccess, qry);
                }

                // Lastly copy the (possibly large) readings table result, drop the original and recreate as new table!
                blSuccess = CopyTable(blSuccess, tblReadings.TableName, "tblReadingsCopy");
                if (blSuccess)
                {
                    const string qry = "DROP TABLE tblReadings;";
                    // tblReadings is absent at the end of this step, and version 11 recreates it
                    // from tblReadingsCopy. The two steps must run back to back. The chain ensures
                    // this, because the stored number stays at 10 until the version 11 step
                    // commits.
                    blSuccess = RunCommand(blSuccess, qry);
                }

                #endregion v10 tblUnits

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }


        /// <summary>
        /// Updating Schema to version 11 - New tables and new columns added. 
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion11(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 11;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                #region v11 database changes - Recreate the Readings Tables to include reading type

                // Recreates tblReadings with the new channel and type columns. The old FrameID and
                // Constituent columns are not redefined.
                blSuccess = AddColumn(blSuccess, tblReadings.ReadingID);
                blSuccess = AddColumn(blSuccess, tblReadings.Average);
                blSuccess = AddColumn(blSuccess, tblReadings.RollID);
                blSuccess = AddColumn(blSuccess, tblReadings.MaxLimit);
                blSuccess = AddColumn(blSuccess, tblReadings.MinLimit);
                blSuccess = AddColumn(blSuccess, tblReadings.ReadingTime);
                blSuccess = AddColumn(blSuccess, tblReadings.Target);
                blSuccess = AddColumn(blSuccess, tblReadings.WebPosition);
                blSuccess = AddColumn(blSuccess, tblReadings.MaxAlert);
                blSuccess = AddColumn(blSuccess, tblReadings.MinAlert);
                blSuccess = AddColumn(blSuccess, tblReadings.MaxRange);
                blSuccess = AddColumn(blSuccess, tblReadings.MinRange);
                blSuccess = AddColumn(blSuccess, tblReadings.ChannelNo);
                blSuccess = AddColumn(blSuccess, tblReadings.ReadingType);

                if (blSuccess)
                {
                    // migrate "old" web profiles to new column format (Column, Average, MaxLimit, MinLimit are all equivalent fields!
                    var qry1 = @"INSERT INTO tblReadings (ReadingID, RollID, Average, MaxLimit, MinLimit, ReadingTime, Target, WebPosition, MaxAlert, MinAlert, MaxRange, MinRange, ChannelNo, ReadingType) " +
                                        @"SELECT ReadingID, tblReadingsCopy.RollID, Average, MaxLimit, MinLimit, ReadingTime, Target, WebPosition, MaxAlert, MinAlert, MaxRange, MinRange, " + (byte)ReadingChannel.eChannelA1 + ", " + (byte)ReadingType.Profile + 
                                        @" FROM tblRoll left join tblReadingsCopy on tblRoll.RollID = tblReadingsCopy.RollID " +
                                        @"WHERE tblRoll.ReportType = " + (byte)ReportType.tblProfile + @" and tblReadingsCopy.ReadingID is not null;";
                    // Copies the readings of profile rolls, with ChannelNo set to eChannelA1 and
                    // ReadingType set to Profile; both are cast to byte and written into the SQL
                    // as numbers. The LEFT JOIN starts from tblRoll, and the NOT NULL filter
                    // discards rolls that have no readings.
                    blSuccess = RunCommand(blSuccess, qry1);

                    // migrate "old" static readings to new column format (Column, Average, MaxLimit, MinLimit are all equivalent fields!
                    var qry2 = @"INSERT INTO tblReadings (ReadingID, RollID, Average, MaxLimit, MinLimit, ReadingTime, Target, WebPosition, MaxAlert, MinAlert, MaxRange, MinRange, ChannelNo, ReadingType) " +
                                        @"SELECT ReadingID, tblReadingsCopy.RollID, Average, MaxLimit, MinLimit, ReadingTime, Target, WebPosition, MaxAlert, MinAlert, MaxRange, MinRange, " + (byte)ReadingChannel.eChannelA1 + ", " + (byte)ReadingType.Static +
                                        @" FROM tblRoll left join tblReadingsCopy on tblRoll.RollID = tblReadingsCopy.RollID " +
                                        @"WHERE tblRoll.ReportType = " + (byte)ReportType.tblStatic + @" and tblReadingsCopy.ReadingID is not null;";
                    // Does the same copy for rolls marked static. Readings whose roll has any
                    // other ReportType, or whose RollID matches no roll, are not carried into the
                    // new table and are lost when the copy is dropped.
                    blSuccess = RunCommand(blSuccess, qry2);
                }

                // Lastly drop the copy of the readings table
                if (blSuccess)
                {
                    const string qry = "DROP TABLE tblReadingsCopy;";
                    // The copy is dropped only after both inserts, because they read from it.
                    blSuccess = RunCommand(blSuccess, qry);
                }

                #endregion v11 database changes - Recreate the Readings Tables to include reading type

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }


        /// <summary>
        /// Updating Schema to version 12 - Move Recipes from tblRoll to own table and link to the tblRoll via index. 
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion12(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 12;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                #region v12 database changes - Move Recipe from tblRoll to tblRecipeNames, and substitute with an index of the recipe

                // Starts tblRecipeNames from the RecipeID and UnitID pair.
                blSuccess = CreateTableSpecial(blSuccess, tblRecipeNames.TableName, tblRecipeNames.RecipeID, tblRecipeNames.UnitID);
                blSuccess = AddColumn(blSuccess, tblRecipeNames.RecipeName);

                // Returns one row per distinct unit and recipe text among rolls that have a unit.
                // Ordering by UnitID makes rows for the same unit arrive together, which the
                // numbering loop below depends on.
                var qry = "select tblRoll.UnitID, tblRoll.Recipe " +
                          "from tblRoll " +
                          "where tblRoll.UnitID is not Null " +
                          "group by tblRoll.UnitID, tblRoll.Recipe " +
                          "order by tblRoll.UnitID;";
                var dtbl = new DataTable();
                // LoadTable fills dtbl with the grouped rows. The loop below reads its UnitID and
                // Recipe columns by name.
                blSuccess = LoadTable(blSuccess, qry, ref dtbl);
                var len = dtbl.Rows.Count;

                // unit holds the previous row's UnitID and currentUnit the one just parsed.
                // currentIndex is the RecipeID handed out within the current unit, restarting at 1
                // for each new unit.
                var unit = -1;
                var currentUnit = 0;
                var currentIndex = 1;
                /* This code allows the recipeID to be grouped per unit :( a little complicated! */
                if (len > 0 && int.TryParse(dtbl.Rows[0]["UnitID"].ToString(), out currentUnit))
                {
                    unit = currentUnit;
                    // Each recipe name is written by its own INSERT ... SELECT statement inside
                    // the transaction. With no rows, no insert is built and tblRecipeNames stays
                    // empty.
                    var queryLine = new StringBuilder("INSERT INTO tblRecipeNames (UnitID, RecipeID, RecipeName) ");
                    // Quotes are doubled so the name is a valid SQL literal: a recipe named
                    // O'Brien becomes 'O''Brien'. A NULL Recipe reads as DBNull, whose ToString
                    // gives an empty string, so it is stored as an empty name.
                    queryLine.Append($"SELECT {currentUnit}, {currentIndex}, '{dtbl.Rows[0]["Recipe"].ToString().Replace("'", "''")}' ");

                    // Each pass first settles the index for row i, then runs the statement built
                    // for row i-1, then builds the statement for row i. For example, rows (1,A),
                    // (1,B) and (2,C) produce inserts of UnitID, RecipeID and name (1,1,A),
                    // (1,2,B) and (2,1,C).
                    if (len > 1)
                        for (var i = 1; i < len; i++)
                        {
                            if (int.TryParse(dtbl.Rows[i]["UnitID"].ToString(), out currentUnit))
                            {
                                // A row with the same unit as the previous one advances the index,
                                // and a new unit restarts it at 1.
                                if (unit == currentUnit)
                                    currentIndex++;
                                else
                                    currentIndex = 1;
                                unit = currentUnit;
                            }

                            queryLine.Append(";");
                            blSuccess = RunCommand(blSuccess, queryLine.ToString());
                            queryLine = new StringBuilder("INSERT INTO tblRecipeNames (UnitID, RecipeID, RecipeName) ");
                            queryLine.Append($"SELECT {currentUnit}, {currentIndex}, '{dtbl.Rows[i]["Recipe"].ToString().Replace("'", "''")}' ");
                        }
                    // Runs the statement for the last row, which the loop leaves pending. With a
                    // single row, this is the only insert.
                    queryLine.Append(";");
                    blSuccess = RunCommand(blSuccess, queryLine.ToString());
                }

                // tblRoll.RecipeID is added after the names exist, so the update below can fill it
                // in one pass.
                blSuccess = AddColumn(blSuccess, tblRoll.RecipeID);

                qry = $"UPDATE tblRoll SET RecipeID = (SELECT RecipeID FROM tblRecipeNames WHERE tblRecipeNames.UnitID = tblRoll.UnitID AND tblRecipeNames.RecipeName = tblRoll.Recipe);";
                // Matches on both unit and recipe text. Rolls with no unit keep RecipeID NULL. So
                // do rolls with a NULL Recipe, because NULL never equals the stored empty name.
                blSuccess = RunCommand(blSuccess, qry);

                /* Make a copy of the tblRoll table and drop the former (Workaround to avoid recreating column names/relationships*/
                blSuccess = CopyTable(blSuccess, tblRoll.TableName, "tblRollCopy");

                qry = "DROP TABLE tblRoll;";
                // tblRoll is absent at the end of this step. Version 13 recreates it from
                // tblRollCopy, relying on the chain to run the two steps back to back.
                blSuccess = RunCommand(blSuccess, qry);

                #endregion v12

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }



        /// <summary>
        /// Updating Schema to version 13 - Recreate Roll Table 
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion13(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 13;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                #region v13 database changes - Recreate tblRoll and add new reading columns

                // Recreate entire tblRoll bringing over only relevant columns
                blSuccess = AddColumn(blSuccess, tblRoll.RollID);
                blSuccess = AddColumn(blSuccess, tblRoll.ProductID);
                blSuccess = AddColumn(blSuccess, tblRoll.OrderNo);
                blSuccess = AddColumn(blSuccess, tblRoll.ReelNo);
                blSuccess = AddColumn(blSuccess, tblRoll.Length);
                blSuccess = AddColumn(blSuccess, tblRoll.Width);
                blSuccess = AddColumn(blSuccess, tblRoll.ZeroIndicator);
                blSuccess = AddColumn(blSuccess, tblRoll.MaxIndicator);
                blSuccess = AddColumn(blSuccess, tblRoll.TrendUnits);
                blSuccess = AddColumn(blSuccess, tblRoll.ProfileUnits);
                blSuccess = AddColumn(blSuccess, tblRoll.Created);
                blSuccess = AddColumn(blSuccess, tblRoll.CustomerID);
                blSuccess = AddColumn(blSuccess, tblRoll.ReportTitle);
                blSuccess = AddColumn(blSuccess, tblRoll.ReportType);
                blSuccess = AddColumn(blSuccess, tblRoll.UnitID);
                blSuccess = AddColumn(blSuccess, tblRoll.RecipeID);
                // WebLength and Status are added to tblReadings in the same step that rebuilds
                // tblRoll.
                blSuccess = AddColumn(blSuccess, tblReadings.WebLength);
                blSuccess = AddColumn(blSuccess, tblReadings.Status);

                var qry = @"INSERT INTO tblRoll (RollID, ProductID, OrderNo, ReelNo, Length, Width, ZeroIndicator, MaxIndicator, TrendUnits, ProfileUnits, " +
                          @"Created, CustomerID, ReportTitle, ReportType, UnitID, RecipeID) SELECT RollID, ProductID, OrderNo, ReelNo, Length, Width, ZeroIndicator, MaxIndicator, TrendUnits, ProfileUnits, " +
                          @"Created, CustomerID, ReportTitle, ReportType, UnitID, RecipeID FROM tblRollCopy WHERE tblRollCopy.UnitID is not Null;";
                // Only rolls with a UnitID are copied back; rows in tblRollCopy with a NULL UnitID
                // are lost when the copy is dropped below. Recipe and FrameID are not in the
                // column list, so neither survives the rebuild.
                blSuccess = RunCommand(blSuccess, qry);

                // Update readings as these columns ARE now avaialble, but are empty for old readings!
                qry = @"UPDATE tblReadings SET WebLength = '0', Status = ''; ";
                // Gives every existing reading a WebLength of the text '0' and an empty Status,
                // because both columns are VarChar.
                blSuccess = RunCommand(blSuccess, qry);

                // Finally drop the tblRollCopy table (Cleanup)
                qry = @"DROP TABLE tblRollCopy;";
                blSuccess = RunCommand(blSuccess, qry);

                #endregion v13

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        /// <summary>
        /// Updating Schema to version 14 - tblCalibration & tblConstituentData DROP both tables  
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion14(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 14;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                var qry = @"DROP TABLE tblCalibration;";
                // Both old calibration tables are dropped along with their rows. Version 15
                // defines new ones from scratch.
                blSuccess = RunCommand(blSuccess, qry);

                qry = @"DROP TABLE tblConstituentData;";
                blSuccess = RunCommand(blSuccess, qry);

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        /// <summary>
        /// Updating Schema to version 15 - tblCalibration & tblConstituentData re-create tables with added columns  
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion15(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 15;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                blSuccess = AddColumn(blSuccess, tblCalibration.CalibrationID);
                blSuccess = AddColumn(blSuccess, tblCalibration.UnitID);
                blSuccess = AddColumn(blSuccess, tblCalibration.CalibrationName);
                blSuccess = AddColumn(blSuccess, tblCalibration.CEF);
                blSuccess = AddColumn(blSuccess, tblCalibration.Offset);

                // LogPath has no field in tblCalibration and is defined inline. The version 19
                // rebuild does not recreate it, so its values are lost at that step.
                var columnPrimaryKey = new TableColumns(tblCalibration.TableName, "LogPath", VarChar);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey);

                var ColumnPrim1 = new TableColumns(tblConstituentData.TableName, "UnitID", Integer, false, true,
                    true);
                var ColumnPrim2 = new TableColumns(tblConstituentData.TableName, "CalibrationID", Integer, false, true,
                    true);
                // tblConstituentData is rebuilt around ConstituentID, CalibrationID and UnitID.
                // The last two are inline columns that version 19 uses to find each row's
                // calibration before replacing them with CalDbID.
                blSuccess = CreateTableSpecial(blSuccess, tblConstituentData.TableName, tblConstituentData.ConstituentID, ColumnPrim2, ColumnPrim1);

                blSuccess = AddColumn(blSuccess, tblConstituentData.Span);
                blSuccess = AddColumn(blSuccess, tblConstituentData.Zero);
                blSuccess = AddColumn(blSuccess, tblConstituentData.RangeHi);
                blSuccess = AddColumn(blSuccess, tblConstituentData.RangeLo);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlarmHi);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlarmLo);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlertHi);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlertLo);

                blSuccess = AddColumn(blSuccess, tblProductGroups.NodeID);
                blSuccess = AddColumn(blSuccess, tblProductGroups.UnitID);
                blSuccess = AddColumn(blSuccess, tblProductGroups.NodeName);
                blSuccess = AddColumn(blSuccess, tblProductGroups.ParentNodeID);
                
                // An inline CalibrationID column on tblProductGroups. Version 19 matches it,
                // together with UnitID, against tblCalibration to derive ProdDbID.
                var columnPrimKey = new TableColumns(tblProductGroups.TableName, "CalibrationID", Integer, CREATE_INDEX, ALLOW_DUPLICATES, false);
                blSuccess = AddColumn(blSuccess, columnPrimKey);

                blSuccess = AddColumn(blSuccess, tblProductGroups.NodeType);
                blSuccess = AddColumn(blSuccess, tblProductGroups.BranchLevel);

                blSuccess = AddColumn(blSuccess, tblUnit.CalIndex);

                // Every existing unit starts with CalIndex 0.
                var query = $"UPDATE {tblUnit.TableName} SET {tblUnit.CalIndex.Name} = 0; ";
                blSuccess = RunCommand(blSuccess, query);

                query = $"UPDATE {tblCalibration.TableName} SET {tblCalibration.CEF.Name} = '0F', {tblCalibration.Offset.Name} = 0; ";
                blSuccess = RunCommand(blSuccess, query);

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }


        /// <summary>
        /// Updating Schema to version 16 - tblFilenames add unique index.  
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion16(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 16;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                // tblFilenames first appears here, defined through inline ProductID and UnitID
                // columns plus ProductType and Filename. Both inline columns are indexed and allow
                // duplicates.
                var columnPrimaryKey =
                    new TableColumns(tblFilenames.TableName, "ProductID", Int, CREATE_INDEX, ALLOW_DUPLICATES);
                var columnPrimaryKey1 =
                    new TableColumns(tblFilenames.TableName, "UnitID", Int, CREATE_INDEX, ALLOW_DUPLICATES);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey1);
                blSuccess = AddColumn(blSuccess, tblFilenames.ProductType);
                blSuccess = AddColumn(blSuccess, tblFilenames.Filename);

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }


        /// <summary>
        /// Updating Schema to version 17 - tblReIndex     
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion17(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 17;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                // tblReIndex is created empty. Both of its columns are indexed and allow
                // duplicates.
                blSuccess = AddColumn(blSuccess, tblReIndex.OldIndex);
                blSuccess = AddColumn(blSuccess, tblReIndex.NewIndex);

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }


        /// <summary>
        /// Updating Schema to version 18 - tblFilenames Populate old UnitID/ProductID data.     
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion18(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 18;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                // Version 18 rebuilds tblFilenames with the same four columns as version 16,
                // moving its rows through tblFilenamesCopy.
                blSuccess = CopyTable(blSuccess, tblFilenames.TableName, "tblFilenamesCopy");

                blSuccess = DropTable(blSuccess, tblFilenames.TableName);

                var columnPrimaryKey =
                    new TableColumns(tblFilenames.TableName, "ProductID", Int, CREATE_INDEX, ALLOW_DUPLICATES);
                var columnPrimaryKey1 =
                    new TableColumns(tblFilenames.TableName, "UnitID", Int, CREATE_INDEX, ALLOW_DUPLICATES);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey1);
                blSuccess = AddColumn(blSuccess, tblFilenames.ProductType);
                blSuccess = AddColumn(blSuccess, tblFilenames.Filename);

                var dbQ = new QryBuilder();
                dbQ.Insert(tblFilenames.TableName);
                dbQ.Columns(columnPrimaryKey, columnPrimaryKey1, tblFilenames.ProductType, tblFilenames.Filename);
                var params1 =
                    $"ProductID, UnitID, ProductType, Filename";
                var cutFrom = "tblFilenamesCopy";
                // params1 must list the copy's columns in the same order as the Columns call
                // above, because INSERT ... SELECT matches values by position.
                dbQ.InsertSelect($"{params1} from {cutFrom}");
                blSuccess = RunCommand(blSuccess, dbQ.Query());

                blSuccess = DropTable(blSuccess, cutFrom);

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        /// <summary>
        /// Updating Schema to version 19 - tblFilenames/CalDbID/tblProdGroup etal. Difficult update, new primary
        /// key added to spec calibration file. Note: CalibrationID is unique in the combination of CalDbID
        /// and UnitID which has become new primary key.
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion19(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 19;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                // Version 19 introduces CalDbID and points three tables at it. Calibrations are
                // rebuilt first so that every row has its new ID. Constituent data, file names and
                // product groups then each get a temporary column holding the matching CalDbID
                // before being rebuilt around it.
                const string cutFrom = "tblCalibrationCopy";
                blSuccess = CopyTable(blSuccess, tblCalibration.TableName, cutFrom);

                blSuccess = DropTable(blSuccess, tblCalibration.TableName);

                // Rebuild the calibration table
                blSuccess = AddColumn(blSuccess, tblCalibration.CalDbID);
                blSuccess = AddColumn(blSuccess, tblCalibration.CalibrationID);
                blSuccess = AddColumn(blSuccess, tblCalibration.UnitID);
                blSuccess = AddColumn(blSuccess, tblCalibration.CalibrationName);
                blSuccess = AddColumn(blSuccess, tblCalibration.CEF);
                blSuccess = AddColumn(blSuccess, tblCalibration.Offset);

                var dbQ = new QryBuilder();
                dbQ.Insert(tblCalibration.TableName);
                dbQ.Columns(
                    tblCalibration.CalibrationID, tblCalibration.UnitID, tblCalibration.CalibrationName,
                    tblCalibration.CEF, tblCalibration.Offset);
                const string params2 = "CalibrationID, UnitID, CalibrationName, CEF, Offset";
                // CalDbID is missing from both lists, so each copied calibration receives a fresh
                // value from the auto key column. The later lookups find that value again through
                // the UnitID and CalibrationID pair.
                dbQ.InsertSelect($"{params2} from {cutFrom}");
                blSuccess = RunCommand(blSuccess, dbQ.Query());
                blSuccess = DropTable(blSuccess, cutFrom);

                const string cutFrom1 = "tblConstituentDataCopy";
                // TempID is a scratch column on the old tblConstituentData. It carries each row's
                // new CalDbID into the copy.
                var columnPrimaryKey0 = new TableColumns(tblConstituentData.TableName, "TempID", Integer, false, true,
                    false);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey0);

                var update = $"UPDATE {tblConstituentData.TableName} Set TempID = (SELECT CalDbID from {tblCalibration.TableName} WHERE {tblConstituentData.TableName}.{tblCalibration.UnitID.Name} = tblCalibration.UnitID AND {tblConstituentData.TableName}.{tblCalibration.CalibrationID.Name} = tblCalibration.CalibrationID);" ;
                // Relies on the UnitID and CalibrationID columns that version 15 created on
                // tblConstituentData. For example, a constituent row with UnitID 2 and
                // CalibrationID 7 takes the CalDbID of the calibration with UnitID 2 and
                // CalibrationID 7. With no such calibration, TempID stays NULL.
                blSuccess = RunCommand(blSuccess, update);

                blSuccess = CopyTable(blSuccess, tblConstituentData.TableName, cutFrom1);
                blSuccess = DropTable(blSuccess, tblConstituentData.TableName);

                // The rebuilt table is built around CalDbID and ConstituentID. UnitID and
                // CalibrationID are no longer columns of it.
                blSuccess = CreateTableSpecial(blSuccess, tblConstituentData.TableName, tblConstituentData.CalDbID, tblConstituentData.ConstituentID);
                blSuccess = AddColumn(blSuccess, tblConstituentData.Span);
                blSuccess = AddColumn(blSuccess, tblConstituentData.Zero);
                blSuccess = AddColumn(blSuccess, tblConstituentData.RangeHi);
                blSuccess = AddColumn(blSuccess, tblConstituentData.RangeLo);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlarmHi);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlarmLo);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlertHi);
                blSuccess = AddColumn(blSuccess, tblConstituentData.AlertLo);

                var dbQ1 = new QryBuilder();
                dbQ1.Insert(tblConstituentData.TableName);

                dbQ1.Columns(
                    tblConstituentData.CalDbID, 
                    tblConstituentData.ConstituentID,
                    tblConstituentData.Span, 
                    tblConstituentData.Zero, 
                    tblConstituentData.RangeHi,
                    tblConstituentData.RangeLo, 
                    tblConstituentData.AlarmHi, 
                    tblConstituentData.AlarmLo,
                    tblConstituentData.AlertHi, 
                    tblConstituentData.AlertLo);

                // TempID is listed first to line up with CalDbID in the column list, which is how
                // the new IDs land in the rebuilt table.
                const string params3 = "TempID, ConstituentID, Span, Zero, RangeHi, RangeLo, AlarmHi, AlarmLo, AlertHi, AlertLo";
                dbQ1.InsertSelect($"{params3} from {cutFrom1}");
                blSuccess = RunCommand(blSuccess, dbQ1.Query());
                blSuccess = DropTable(blSuccess, cutFrom1);

                const string cutFrom2 = "tblFilenamesCopy";
                var columnPrimaryKey1 = new TableColumns(tblFilenames.TableName, "TempID1", Integer, false, true,
                    false);
                // TempID1 plays the same role for tblFilenames that TempID played for constituent
                // data.
                blSuccess = AddColumn(blSuccess, columnPrimaryKey1);

                // Leave any temID1 = NULL, and delete later!
                update = $"UPDATE {tblFilenames.TableName} Set TempID1 = (SELECT CalDbID from {tblCalibration.TableName} WHERE {tblFilenames.TableName}.{tblCalibration.UnitID.Name} = {tblCalibration.TableName}.{tblCalibration.UnitID.Name} AND {tblFilenames.TableName}.ProductID = {tblCalibration.TableName}.{tblCalibration.CalibrationID.Name});";
                // Relies on the inline UnitID and ProductID columns from versions 16 and 18.
                // ProductID is compared against tblCalibration.CalibrationID.
                blSuccess = RunCommand(blSuccess, update);
                update = $"DELETE FROM {tblFilenames.TableName} WHERE TempID1 IS NULL;";
                // Rows with no matching calibration are removed here, before the copy, so they
                // never reach the rebuilt table.
                blSuccess = RunCommand(blSuccess, update);

                blSuccess = CopyTable(blSuccess, tblFilenames.TableName, cutFrom2);

                blSuccess = DropTable(blSuccess, tblFilenames.TableName);

                // The rebuilt tblFilenames is built around ProdDbIdID and ProductType, and no
                // longer has the UnitID and ProductID columns.
                blSuccess = CreateTableSpecial(blSuccess, tblFilenames.TableName, tblFilenames.ProdDbIdID, tblFilenames.ProductType);
                blSuccess = AddColumn(blSuccess, tblFilenames.Filename);

                var dbQ2 = new QryBuilder();
                dbQ2.Insert(tblFilenames.TableName);
                dbQ2.Columns(tblFilenames.ProdDbIdID, tblFilenames.ProductType, tblFilenames.Filename);
                const string params4 = "TempID1, ProductType, Filename";
                dbQ2.InsertSelect($"{params4} from {cutFrom2}");
                // TempID1 lines up with ProdDbIdID, so each file name row keys on a CalDbID.
                blSuccess = RunCommand(blSuccess, dbQ2.Query());
                blSuccess = DropTable(blSuccess, cutFrom2);

                // Reuses the name tblFilenamesCopy, which is free again because that copy was
                // dropped just above.
                const string cutFrom3 = "tblFilenamesCopy";
                var columnPrimaryKey2 = new TableColumns(tblProductGroups.TableName, "TempID2", Integer, false, true,
                    false);
                blSuccess = AddColumn(blSuccess, columnPrimaryKey2);

                // Ensure consolidated groups do not have an invalid UD
                update = $"UPDATE {tblProductGroups.TableName} Set TempID2 = (SELECT CalDbID from {tblCalibration.TableName} WHERE {tblProductGroups.TableName}.{tblCalibration.UnitID.Name} = {tblCalibration.TableName}.{tblCalibration.UnitID.Name} AND {tblProductGroups.TableName}.{tblCalibration.CalibrationID.Name} = {tblCalibration.TableName}.{tblCalibration.CalibrationID.Name});";
                // Does the same lookup for product group nodes, through their UnitID and the
                // inline CalibrationID column from version 15. Nodes with no match get a NULL
                // TempID2, and unlike file names they are not deleted.
                blSuccess = RunCommand(blSuccess, update);

                blSuccess = CopyTable(blSuccess, tblProductGroups.TableName, cutFrom3);

                blSuccess = DropTable(blSuccess, tblProductGroups.TableName);

                // Recreate new NodeID list
                blSuccess = AddColumn(blSuccess, tblProductGroups.NodeID);
                // NodeID is copied explicitly in the insert below, so the parent links held in
                // ParentNodeID still point at the right nodes.
                blSuccess = AddColumn(blSuccess, tblProductGroups.UnitID);
                blSuccess = AddColumn(blSuccess, tblProductGroups.NodeName);
                blSuccess = AddColumn(blSuccess, tblProductGroups.ParentNodeID);
                blSuccess = AddColumn(blSuccess, tblProductGroups.ProdDbID);
                blSuccess = AddColumn(blSuccess, tblProductGroups.NodeType);
                blSuccess = AddColumn(blSuccess, tblProductGroups.BranchLevel);

                var dbQ3 = new QryBuilder();
                dbQ3.Insert(tblProductGroups.TableName);
                dbQ3.Columns(tblProductGroups.NodeID, tblProductGroups.UnitID, tblProductGroups.NodeName, 
                    tblProductGroups.ParentNodeID, tblProductGroups.ProdDbID, tblProductGroups.NodeType, 
                    tblProductGroups.BranchLevel);

                // TempID2 lines up with ProdDbID, so each node's new link holds a CalDbID.
                const string params5 = "NodeID, UnitID, NodeName, ParentNodeID, TempID2, NodeType, BranchLevel";
                dbQ3.InsertSelect($"{params5} from {cutFrom3}");
                blSuccess = RunCommand(blSuccess, dbQ3.Query());
                blSuccess = DropTable(blSuccess, cutFrom3);

                // CalibrationIDs of "Individual Profiles" are now irrelevant and should be zeroed out to remove all foreign key restrictions
                var dbQ4 = new QryBuilder();
                dbQ4.Update(tblProductGroups.TableName);
                dbQ4.Set(new List<ColumnValuePair> { new ColumnValuePair(tblProductGroups.ProdDbID, 0) });
                dbQ4.Where(tblProductGroups.NodeType.Name + " = " + (byte)enNodeType.ProdDbID);
                // The update sets ProdDbID to 0 on tblProductGroups rows whose NodeType equals
                // enNodeType.ProdDbID; the enum is cast to byte and written into the SQL as a
                // number.
                blSuccess = RunCommand(blSuccess, dbQ4.Query());

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }



        /// <summary>
        /// Updating Schema to version 20 - tblReadings index now spans RollID /Channel and not just ChannelID.
        /// One line per technological profile.
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion20(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 20;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                // Names the two temporary copies; both are dropped before the step ends.
                const string cutFrom = "tblReadingsCopy";
                const string cutFrom1 = "tblRollCopy";

                // Foreign keys are switched off around the drop-and-recreate steps, so tables that
                // point at tblReadings or tblRoll do not block the drop or get checked against
                // half-rebuilt tables. Inside the transaction SQLite ignores the switch; the schema
                // connection never turns them on, so the drops are not held by them either way.
                blSuccess = SetForeignKeys(false) && blSuccess;
                blSuccess = CopyTable(blSuccess, tblReadings.TableName, cutFrom);

                blSuccess = DropTable(blSuccess, tblReadings.TableName);

                blSuccess = AddColumn(blSuccess, tblReadings.ReadingID);
                blSuccess = AddColumn(blSuccess, tblReadings.Average);
                // RollID and ChannelNo are added together through AddColumnsJointIndex instead of
                // one by one, giving the rebuilt table the joint index that the step summary
                // describes.
                blSuccess = AddColumnsJointIndex(blSuccess, tblReadings.RollID, tblReadings.ChannelNo);
                blSuccess = AddColumn(blSuccess, tblReadings.MaxLimit);
                blSuccess = AddColumn(blSuccess, tblReadings.MinLimit);
                blSuccess = AddColumn(blSuccess, tblReadings.ReadingTime);
                blSuccess = AddColumn(blSuccess, tblReadings.Target);
                blSuccess = AddColumn(blSuccess, tblReadings.WebPosition);
                blSuccess = AddColumn(blSuccess, tblReadings.MaxAlert);
                blSuccess = AddColumn(blSuccess, tblReadings.MinAlert);
                blSuccess = AddColumn(blSuccess, tblReadings.MaxRange);
                blSuccess = AddColumn(blSuccess, tblReadings.MinRange);
                blSuccess = AddColumn(blSuccess, tblReadings.ReadingType);
                blSuccess = AddColumn(blSuccess, tblReadings.WebLength);
                blSuccess = AddColumn(blSuccess, tblReadings.Status);

                var dbQ1 = new QryBuilder();
                dbQ1.Insert(tblReadings.TableName);
                dbQ1.Columns(tblReadings.ReadingID, tblReadings.Average, tblReadings.RollID, tblReadings.MaxLimit, tblReadings.MinLimit, tblReadings.ReadingTime, tblReadings.Target, tblReadings.WebPosition,
                    tblReadings.MaxAlert, tblReadings.MinAlert, tblReadings.MaxRange, tblReadings.MinRange, tblReadings.ChannelNo, tblReadings.ReadingType, tblReadings.WebLength, tblReadings.Status);
                const string params6 =
                    "ReadingID, Average, RollID, MaxLimit, MinLimit, ReadingTime, Target, WebPosition, MaxAlert, MinAlert, MaxRange, MinRange, ChannelNo, ReadingType, WebLength, Status";
                dbQ1.InsertSelect($"{params6} from {cutFrom}");
                // The select list matches the Columns order above position by position, so every
                // reading keeps its ID and values.
                blSuccess = RunCommand(blSuccess, dbQ1.Query());
                blSuccess = DropTable(blSuccess, cutFrom);

                // tblRoll is rebuilt next, with the same sixteen columns that version 13 gave it.
                blSuccess = CopyTable(blSuccess, tblRoll.TableName, cutFrom1);

                blSuccess = DropTable(blSuccess, tblRoll.TableName);

                blSuccess = AddColumn(blSuccess, tblRoll.RollID);
                blSuccess = AddColumn(blSuccess, tblRoll.ProductID);
                blSuccess = AddColumn(blSuccess, tblRoll.OrderNo);
                blSuccess = AddColumn(blSuccess, tblRoll.ReelNo);
                blSuccess = AddColumn(blSuccess, tblRoll.Length);
                blSuccess = AddColumn(blSuccess, tblRoll.Width);
                blSuccess = AddColumn(blSuccess, tblRoll.ZeroIndicator);
                blSuccess = AddColumn(blSuccess, tblRoll.MaxIndicator);
                blSuccess = AddColumn(blSuccess, tblRoll.TrendUnits);
                blSuccess = AddColumn(blSuccess, tblRoll.ProfileUnits);
                blSuccess = AddColumn(blSuccess, tblRoll.Created);
                blSuccess = AddColumn(blSuccess, tblRoll.CustomerID);
                blSuccess = AddColumn(blSuccess, tblRoll.ReportTitle);
                blSuccess = AddColumn(blSuccess, tblRoll.ReportType);
                blSuccess = AddColumn(blSuccess, tblRoll.UnitID);
                blSuccess = AddColumn(blSuccess, tblRoll.RecipeID);

                var query = "INSERT INTO tblRoll (RollID, ProductID, OrderNo, ReelNo, Length, Width, ZeroIndicator, MaxIndicator, TrendUnits, ProfileUnits, Created, CustomerID, ReportTitle, ReportType, UnitID, RecipeID) SELECT RollID, ProductID, OrderNo, ReelNo, Length, Width, ZeroIndicator, MaxIndicator, TrendUnits, ProfileUnits, Created, CustomerID, ReportTitle, ReportType, UnitID, RecipeID FROM tblRollCopy;";
                // Unlike the version 13 copy, this one has no WHERE clause, so every roll is kept.
                blSuccess = RunCommand(blSuccess, query);

                blSuccess = DropTable(blSuccess, cutFrom1);

                // Foreign keys are switched back on only after both rebuilds. The result is
                // combined with the flag, so a failure to switch them back also blocks the version
                // update.
                blSuccess = SetForeignKeys(true) && blSuccess;

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }


        /// <summary>
        /// Updating Schema to version 21 - tblComms changes 
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion21(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 21;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                blSuccess = SetForeignKeys(false) && blSuccess;

                // Drops tblComms together with its rows; no copy is taken.
                blSuccess = DropTable(blSuccess, tblComms.TableName);

                blSuccess = AddColumn(blSuccess, tblComms.AppVersionID);
                // UnitID and LogTime are added as a joint pair.
                blSuccess = AddColumnsJointIndex(blSuccess, tblComms.UnitID, tblComms.LogTime);
                blSuccess = AddColumn(blSuccess, tblComms.Message);
                blSuccess = AddColumn(blSuccess, tblComms.Prelines);
                blSuccess = AddColumn(blSuccess, tblComms.PostLines);

                blSuccess = SetForeignKeys(true) && blSuccess;

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }



        /// <summary>
        /// Updating Schema to version 22 - tblComms changes V2
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion22(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 22;
            // An extra warning line appended to the progress text, here and in the next two steps.
            var text = Environment.NewLine + "This could take up to 15 minutes. Do NOT switch off!";
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}{text}");

            try
            {
                // This step does not call BeginTransaction or Commit. Its changes run directly,
                // and its version number is stored without a commit call.
                blSuccess = DropTable(blSuccess, tblComms.TableName);

                // The rebuilt layout starts with CommsID, UnitID and LogTime as one joint group.
                blSuccess = AddColumnsJointIndex(blSuccess, tblComms.CommsID, tblComms.UnitID, tblComms.LogTime);

                blSuccess = AddColumn(blSuccess, tblComms.AppVersionID);
                blSuccess = AddColumn(blSuccess, tblComms.Message);
                blSuccess = AddColumn(blSuccess, tblComms.Prelines);
                blSuccess = AddColumn(blSuccess, tblComms.PostLines);
                
                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        /// <summary>
        /// Updating Schema to version 23 - tblComms changes V3
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion23(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 23;
            var text = Environment.NewLine + "This could take up to 15 minutes. Do NOT switch off!";
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}{text}");
            
            try
            {
                blSuccess = BeginTransaction(blSuccess);

                blSuccess = SetForeignKeys(false) && blSuccess;

                // tblComms is dropped and is not recreated in this step.
                blSuccess = DropTable(blSuccess, tblComms.TableName);

                blSuccess = SetForeignKeys(true) && blSuccess;

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }


        /// <summary>
        /// Updating Schema to version 24 - tblCustomReports
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion24(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 24;
            var text = Environment.NewLine + "This could take up to 15 minutes. Do NOT switch off!";
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}{text}");
            
            try
            {
                blSuccess = BeginTransaction(blSuccess);

                blSuccess = SetForeignKeys(false) && blSuccess;

                // tblCustomReport is built around RollID and RowNumber, then gains its three
                // parameter columns.
                blSuccess = CreateTableSpecial(blSuccess, tblCustomReport.TableName, tblCustomReport.RollID, tblCustomReport.RowNumber);

                blSuccess = AddColumn(blSuccess, tblCustomReport.ParamType);
                blSuccess = AddColumn(blSuccess, tblCustomReport.ParamName);
                blSuccess = AddColumn(blSuccess, tblCustomReport.ParamData);

                blSuccess = SetForeignKeys(true) && blSuccess;

                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        /// <summary>
        /// Updating Schema to version 25 - tblRoll changes
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion25(ref bool blSuccess, Action<string> message)
        {
            var currentVersion = 25;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);
                // Both columns are added to the existing tblRoll. Version 26 reads them into
                // tblOrders, and also copies RollsCompleted into ItemNo.
                blSuccess = AddColumn(blSuccess, tblRoll.OrderedRolls);
                blSuccess = AddColumn(blSuccess, tblRoll.RollsCompleted);
                
                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }

        /// <summary>
        /// Updating Schema to version 26 - NEW tblOrder seperates out order no, customer from roll table. Technically
        /// it should have a MANY to MANY relationship between rolls and orders, but actually the requirement was only
        /// one to many i.e. only one order will allocate rolls to it!
        /// </summary>
        /// <param name="blSuccess"></param>
        /// <param name="message"></param>
        private static void UpdateSchemaToVersion26(ref bool blSuccess, Action<string> message)
        {
            // Uses LATEST_VERSION instead of a literal. Raising that constant without adding a new
            // step would make this step store the higher number.
            var currentVersion = LATEST_VERSION;
            message($"{strUpdateMessage}{currentVersion} of {LATEST_VERSION}");

            try
            {
                blSuccess = BeginTransaction(blSuccess);

                blSuccess = SetForeignKeys(false) && blSuccess;

                // Name of the temporary copy of tblRoll. SQLite table names are not case
                // sensitive, so the capital T makes no difference.
                const string cutFrom = "TblRollCopy";

                // Create and populate orders table   
                blSuccess = AddColumn(blSuccess, tblOrders.OrderID);
                blSuccess = AddColumn(blSuccess, tblOrders.CustomerID);
                blSuccess = AddColumn(blSuccess, tblOrders.OrderNo);
                blSuccess = AddColumn(blSuccess, tblOrders.OrderedRolls);
                blSuccess = AddColumn(blSuccess, tblOrders.RollsCompleted);
                // tblRoll.OrderID is added to the existing table first, so it can be filled before
                // the rebuild copies it.
                blSuccess = AddColumn(blSuccess, tblRoll.OrderID);

                // Creates one order per distinct OrderNo. Rolls with a NULL OrderNo get one order
                // per customer and roll count, so each keeps its own. MAX picks one customer and
                // count when rolls of the same order disagree.
                var qry = $"INSERT INTO {tblOrders.TableName} ({tblOrders.OrderNo.Name}, {tblOrders.CustomerID.Name}, {tblOrders.OrderedRolls.Name}, {tblOrders.RollsCompleted.Name}) " +
                          $"SELECT {tblRoll.OrderNo.Name}, MAX({tblRoll.CustomerID.Name}), MAX({tblRoll.OrderedRolls.Name}), MAX({tblRoll.RollsCompleted.Name}) FROM {tblRoll.TableName} GROUP BY {tblRoll.OrderNo.Name}, " +
                          $"CASE WHEN {tblRoll.OrderNo.Name} IS NULL THEN {tblRoll.CustomerID.Name} END, CASE WHEN {tblRoll.OrderNo.Name} IS NULL THEN {tblRoll.OrderedRolls.Name} END;";
                // Example: rolls (A, customer 1, 5 ordered), (A, customer 2, 5), (NULL, 3, 4),
                // (NULL, 3, 4) and (NULL, 3, 6) make three orders. These are order A with customer
                // 2 and 5 ordered, one NULL-numbered order for customer 3 with 4 ordered, and
                // another for customer 3 with 6.
                blSuccess = RunCommand(blSuccess, qry);

                // Populate the new OrderID column of tblRoll from the orders table
                qry = $"UPDATE {tblRoll.TableName} SET {tblRoll.OrderID.Name} = (SELECT {tblOrders.TableName}.{tblOrders.OrderID.Name} FROM {tblOrders.TableName} WHERE " +
                      $"{tblOrders.TableName}.{tblRoll.OrderNo.Name} IS {tblRoll.TableName}.{tblRoll.OrderNo.Name} AND ({tblRoll.TableName}.{tblRoll.OrderNo.Name} IS NOT NULL OR " +
                      $"({tblOrders.TableName}.{tblOrders.CustomerID.Name} IS {tblRoll.TableName}.{tblRoll.CustomerID.Name} AND {tblOrders.TableName}.{tblOrders.OrderedRolls.Name} IS {tblRoll.TableName}.{tblRoll.OrderedRolls.Name})));";
                // IS treats two NULLs as equal, so a roll with a NULL OrderNo can find the
                // NULL-numbered order that shares its CustomerID and OrderedRolls. In the example,
                // the two (NULL, 3, 4) rolls point at one order and (NULL, 3, 6) at the other,
                // while rolls with order A match by number alone.
                blSuccess = RunCommand(blSuccess, qry);

                // Recreate tblRoll bringing over only relevant columns
                blSuccess = CopyTable(blSuccess, tblRoll.TableName, cutFrom);

                blSuccess = DropTable(blSuccess, tblRoll.TableName);

                // The rebuilt tblRoll gains ItemNo and leaves out OrderNo, CustomerID,
                // OrderedRolls and RollsCompleted, which now live in tblOrders.
                blSuccess = AddColumn(blSuccess, tblRoll.RollID);
                blSuccess = AddColumn(blSuccess, tblRoll.ProductID);
                blSuccess = AddColumn(blSuccess, tblRoll.ReelNo);
                blSuccess = AddColumn(blSuccess, tblRoll.Length);
                blSuccess = AddColumn(blSuccess, tblRoll.Width);
                blSuccess = AddColumn(blSuccess, tblRoll.ZeroIndicator);
                blSuccess = AddColumn(blSuccess, tblRoll.MaxIndicator);
                blSuccess = AddColumn(blSuccess, tblRoll.TrendUnits);
                blSuccess = AddColumn(blSuccess, tblRoll.ProfileUnits);
                blSuccess = AddColumn(blSuccess, tblRoll.Created);
                blSuccess = AddColumn(blSuccess, tblRoll.ReportTitle);
                blSuccess = AddColumn(blSuccess, tblRoll.ReportType);
                blSuccess = AddColumn(blSuccess, tblRoll.UnitID);
                blSuccess = AddColumn(blSuccess, tblRoll.RecipeID);
                blSuccess = AddColumn(blSuccess, tblRoll.ItemNo);
                blSuccess = AddColumn(blSuccess, tblRoll.OrderID);

                qry = @"INSERT INTO tblRoll (RollID, ProductID, ReelNo, Length, Width, ZeroIndicator, MaxIndicator, TrendUnits, ProfileUnits, Created, " +
                      @"ReportTitle, ReportType, UnitID, RecipeID, ItemNo, OrderID) SELECT RollID, ProductID, ReelNo, Length, Width, ZeroIndicator, MaxIndicator, TrendUnits, ProfileUnits, " +
                      $"Created, ReportTitle, ReportType, UnitID, RecipeID, RollsCompleted, OrderID FROM {cutFrom};";
                // RollsCompleted sits where ItemNo is listed, so each roll's old completed count
                // becomes its ItemNo.
                blSuccess = RunCommand(blSuccess, qry);

                // Finally drop the tblRollCopy table (Cleanup)
                blSuccess = DropTable(blSuccess, cutFrom);

                blSuccess = SetForeignKeys(true) && blSuccess;
                
                if (blSuccess)
                {
                    if (SetSchemaVersion(currentVersion))
                    {
                        Commit(blSuccess);
                        _UpdateSchema(ref blSuccess, message);
                    }
                }
                else
                    RollBack();
            }
            catch (Exception e)
            {
                Errors.AppendLine(e.Message);
                blSuccess = false;
            }
        }
        #endregion

        #endregion METHODS

        #region PROPERTIES

        public static bool Success { get; private set; }
        /// <summary>
        /// Created in _UpdateSchema on first use. Each step's catch appends one line per exception
        /// message.
        /// </summary>
        public static StringBuilder Errors { get; private set; }
        #endregion
    }
}
