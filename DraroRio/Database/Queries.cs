/*
 * Builds SQLite queries through QryBuilder and runs them on a single DatabaseLite. It gathers
 * report data for a roll, lists and deletes roll reports, removes orphaned rows, resets unit file
 * indices and reads a calibration tree. GetReportData is the main read path: it fetches the roll
 * header first, and only when the header is valid does it fetch per-channel statistics, trend and
 * profile tables, naming each one and collecting them in one DataSet. The roll, reading and zone
 * tables are linked by RollID and ReadingID, and these links set the order of the deletes.
 */
using System;
using System.Data;
using SqLiteInterface;
using static SqLiteInterface.Schema;
using DraroRio.Reports.FrameReports;

namespace DraroRio.Database
{
    public class Queries
    {
        /// <summary>
        /// Every query in this class runs through this one database object, created once in the
        /// constructor.
        /// </summary>
        private DatabaseLite qryDB;

        #region Initialise ==============================================
        public Queries( string strCompanyFolder, string Owner)
        {
            qryDB = new DatabaseLite(strCompanyFolder, Owner, null);
        }

        #endregion

        #region Reprint Functions

        /// <summary>
        /// Returns the header together with a DataSet of named tables for one roll. When the header
        /// is not Valid the DataSet comes back empty, so the header shows whether any tables
        /// follow.
        /// </summary>
        public ReportInfo GetReportData(long lngRollID)
        {
            ReportHeader Rpt;
            using (DataSet RollClass = new DataSet())
            {
                using (DatabaseTemp.Connection dtTemp = new DatabaseTemp.Connection(qryDB))
                {
                    // Opened before the first query and disposed when the block ends, after the
                    // last table has been read.
                    dtTemp.Open();

                    // ============ Get Roll Header ================
                    using (DataTable dtRollStats = GetRollStats(lngRollID))
                    {
                        Rpt = new ReportHeader(dtRollStats);
                        // Only a valid header adds the stats table, and the table count checked
                        // below gates every further query.
                        if (Rpt.Valid)
                        {
                            dtRollStats.TableName = TableNames.Get(TableName.RollStats);
                            RollClass.Tables.Add(dtRollStats);
                        }
                    }

                    // Zero tables here means the header was invalid, so no channel queries run.
                    if (RollClass.Tables.Count > 0)
                    {
                        // ======== Get Channel Stats depending on Output Type
                        if (Rpt.ReportType == DbSchema.REPORT_TYPE_STATIC)
                        {
                            // A static report covers only the channel given by StaticChannel: it
                            // gets stats and trend tables under fixed names and no profile table.
                            using (DataTable dtChannelStats = GetChannelStats(lngRollID, Rpt.StaticChannel))
                            {
                                dtChannelStats.TableName = TableNames.Get(TableName.ChannelStats1);
                                RollClass.Tables.Add(dtChannelStats);
                            }
                            using (DataTable dt = GetTrendData(lngRollID, Rpt.StaticChannel))
                            {
                                dt.TableName = TableNames.Get(TableName.Trend1);
                                RollClass.Tables.Add(dt);
                            }
                        }
                        else
                        {
                            // Each profile channel takes three consecutive table numbers, for
                            // stats, trend and profile. With two channels the names come from
                            // TableNames.Get for 1, 2, 3 and then 4, 5, 6.
                            int tableNumber = 1;
                            // NoOfProfiles holds the channel numbers themselves, and each entry is
                            // passed as the channel to the three queries.
                            int NoOfChans = Rpt.NoOfProfiles.Count;
                            for (int iChan = 0; iChan < NoOfChans; iChan++)
                            {
                                using (DataTable dtChannelStats = GetChannelStats(lngRollID, Rpt.NoOfProfiles[iChan]))
                                {
                                    dtChannelStats.TableName = TableNames.Get(tableNumber);
                                    RollClass.Tables.Add(dtChannelStats);
                                }
                                using (DataTable dtTrend = GetTrendData(lngRollID, Rpt.NoOfProfiles[iChan]))
                                {
                                    dtTrend.TableName = TableNames.Get(tableNumber+1);
                                    RollClass.Tables.Add(dtTrend);
                                }
                                using (DataTable dtProfile = GetProfileData(lngRollID, Rpt.NoOfProfiles[iChan]))
                                {
                                    dtProfile.TableName = TableNames.Get(tableNumber+2);
                                    RollClass.Tables.Add(dtProfile);
                                }
                                tableNumber += 3;
                            }
                        }
                    }
                }
                // Reached whether or not the header was valid; Rpt is always set, because the
                // header is built before any branch.
                return new ReportInfo(Rpt, RollClass);
            }
        }

        /// <summary>
        /// Returns the header row for one roll: order, customer, product, unit and roll details
        /// from the joined tables, plus aggregates over all of its readings. With aggregates and no
        /// GROUP BY, SQLite yields a single row, and the plain columns come from matched rows that
        /// all share the same roll.
        /// </summary>
        private DataTable GetRollStats(long lngRollID)
        {
             // ======================= Get header data from database ============================
            QryBuilder Qry = new QryBuilder();
            Qry.Select(DbSchema.tblRoll.TableName);
            Qry.Columns(DbSchema.tblOrders.OrderNo, DbSchema.tblCustomer.Customer, DbSchema.tblProduct.Product, DbSchema.tblRoll.Width, DbSchema.tblRoll.Length, DbSchema.tblUnit.UnitName, DbSchema.tblRoll.ReportType);
            // When the order has a roll count, the item number is shown as the reel number;
            // otherwise the roll's own ReelNo is used.
            Qry.SpecialColumns("CASE WHEN {2} > 0 THEN  {0} ELSE {1} END as ReelNo ", DbSchema.tblRoll.ItemNo, DbSchema.tblRoll.ReelNo, DbSchema.tblOrders.OrderedRolls);
            // With a roll count the title gains a position suffix. For example, title A, item 2
            // and 5 ordered rolls give 'A (2 of 5)'. With no count the title stands alone.
            Qry.SpecialColumns("CASE WHEN {2} > 0 THEN  {0} || ' (' || {1} || ' of ' || {2} || ')'ELSE {0} END as ReportTitle ", DbSchema.tblRoll.ReportTitle, DbSchema.tblRoll.ItemNo, DbSchema.tblOrders.OrderedRolls);
            // RollStart is the raw earliest reading time, while RollEnd is formatted by strftime
            // to year-month-day hour:minute.
            Qry.SpecialColumn("Min([*]) As RollStart", DbSchema.tblReadings.ReadingTime);
            Qry.SpecialColumn("strftime('%Y-%m-%d %H:%M', Max([*])) As RollEnd", DbSchema.tblReadings.ReadingTime);
            // Counts type 0 readings per channel. Channel numbers are zero-based here, so
            // Channel1Profile counts ChannelNo 0 and Channel3Profile counts ChannelNo 2.
            Qry.SpecialColumns("SUM(CASE WHEN ({0} = 0 AND {1} = 0) THEN 1 ELSE 0 END) As Channel1Profile", DbSchema.tblReadings.ChannelNo, DbSchema.tblReadings.ReadingType);
            Qry.SpecialColumns("SUM(CASE WHEN ({0} = 1 AND {1} = 0) THEN 1 ELSE 0 END) As Channel2Profile", DbSchema.tblReadings.ChannelNo, DbSchema.tblReadings.ReadingType);
            Qry.SpecialColumns("SUM(CASE WHEN ({0} = 2 AND {1} = 0) THEN 1 ELSE 0 END) As Channel3Profile", DbSchema.tblReadings.ChannelNo, DbSchema.tblReadings.ReadingType);

            // Gives the lowest channel number holding type 3 readings, or -1 when there are none,
            // since every other reading yields NULL, which MIN ignores.
            Qry.SpecialColumns("COALESCE(MIN(CASE WHEN {0} = 3 THEN {1} END), -1) As StaticChannel", DbSchema.tblReadings.ReadingType, DbSchema.tblReadings.ChannelNo); 

            Qry.SpecialColumn("Avg([*]) As WebPosition", DbSchema.tblReadings.WebPosition);
            Qry.LeftJoin(new ColumnPair(DbSchema.tblRoll.RollID, DbSchema.tblReadings.RollID)); //ie tblReadings.RollID = tblRoll.RollID
            Qry.LeftJoin(new ColumnPair(DbSchema.tblRoll.ProductID, DbSchema.tblProduct.ProductID));
            Qry.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblUnit.UnitID));
            Qry.LeftJoin(new ColumnPair(DbSchema.tblRoll.OrderID, DbSchema.tblOrders.OrderID));
            Qry.LeftJoin(new ColumnPair(DbSchema.tblOrders.CustomerID, DbSchema.tblCustomer.CustomerID));
            // Filtering on the roll table keeps the left join, so a roll with no readings still
            // returns its header data.
            Qry.Where(DbSchema.tblRoll.RollID.FullName + " = " + lngRollID);

            return qryDB.GetDataTable(Qry.Query());
        }

        /// <summary>
        /// Returns one aggregate row for a roll and channel. The zone join repeats each reading
        /// once per zone row, so NoOfScans counts distinct reading IDs, while NoOfDataPoints counts
        /// non-null zone values.
        /// </summary>
        private DataTable GetChannelStats(long lngRollID, int Channel)
        {
            QryBuilder Qry = new QryBuilder();
            Qry.Select(DbSchema.tblReadings.TableName);
            Qry.SpecialColumn("Min([*]) As MinimumRange", DbSchema.tblReadings.MinRange);
            Qry.SpecialColumn("Max([*]) As MaximumRange", DbSchema.tblReadings.MaxRange);
            Qry.SpecialColumn("Min([*]) As MinimumLimit", DbSchema.tblReadings.MinLimit);
            Qry.SpecialColumn("Max([*]) As MaximumLimit", DbSchema.tblReadings.MaxLimit);
            Qry.SpecialColumn("Min([*]) As MinimumAlert", DbSchema.tblReadings.MinAlert);
            Qry.SpecialColumn("Max([*]) As MaximumAlert", DbSchema.tblReadings.MaxAlert);
            // These are also taken over the joined rows, so AvgReading weighs each reading by its
            // zone-row count; MinReading and MaxReading are unaffected by the repetition.
            Qry.SpecialColumn("Min([*]) As MinReading", DbSchema.tblReadings.Average);
            Qry.SpecialColumn("Max([*]) As MaxReading", DbSchema.tblReadings.Average);
            Qry.SpecialColumn("Avg([*]) As AvgReading", DbSchema.tblReadings.Average);
            Qry.SpecialColumn("Avg([*]) As TargetValue", DbSchema.tblReadings.Target);
            Qry.SpecialColumn("COUNT(DISTINCT [*]) As NoOfScans", DbSchema.tblReadings.ReadingID);
            Qry.SpecialColumn("COUNT([*]) As NoOfDataPoints", DbSchema.tblZones.ZoneValue);
            // Zone bands: a value in [MaxAlert, MaxLimit) is a high alert and a value in
            // (MinLimit, MinAlert] is a low alert; at or past a limit it counts as an alarm
            // instead. With MaxAlert 90 and MaxLimit 100, a zone of 95 is an alert and a zone of
            // 100 is only an alarm.
            Qry.SpecialColumns("SUM(CASE WHEN ({0} >= {1} AND {0} < {2}) THEN 1 ELSE 0 END) As NoOfHiAlerts", DbSchema.tblZones.ZoneValue, DbSchema.tblReadings.MaxAlert, DbSchema.tblReadings.MaxLimit);
            Qry.SpecialColumns("SUM(CASE WHEN ({0} > {1} AND {0} <= {2}) THEN 1 ELSE 0 END) As NoOfLoAlerts", DbSchema.tblZones.ZoneValue, DbSchema.tblReadings.MinLimit, DbSchema.tblReadings.MinAlert);
            Qry.SpecialColumns("SUM(CASE WHEN {0} >= {1} THEN 1 ELSE 0 END) As NoOfHiAlarms", DbSchema.tblZones.ZoneValue, DbSchema.tblReadings.MaxLimit);
            Qry.SpecialColumns("SUM(CASE WHEN {0} <= {1} THEN 1 ELSE 0 END) As NoOfLoAlarms", DbSchema.tblZones.ZoneValue, DbSchema.tblReadings.MinLimit);
            // The same bands, applied to each reading's Average. The sums run over the joined
            // rows, so a reading with 10 zone rows whose Average is in band adds 10, not 1.
            Qry.SpecialColumns("SUM(CASE WHEN ({0} >= {1} AND {0} < {2}) THEN 1 ELSE 0 END) As AvgHiAlerts", DbSchema.tblReadings.Average, DbSchema.tblReadings.MaxAlert, DbSchema.tblReadings.MaxLimit);
            Qry.SpecialColumns("SUM(CASE WHEN ({0} > {1} AND {0} <= {2}) THEN 1 ELSE 0 END) As AvgLoAlerts", DbSchema.tblReadings.Average, DbSchema.tblReadings.MinLimit, DbSchema.tblReadings.MinAlert);
            Qry.SpecialColumns("SUM(CASE WHEN {0} >= {1} THEN 1 ELSE 0 END) As AvgHiAlarms", DbSchema.tblReadings.Average, DbSchema.tblReadings.MaxLimit);
            Qry.SpecialColumns("SUM(CASE WHEN {0} <= {1} THEN 1 ELSE 0 END) As AvgLoAlarms", DbSchema.tblReadings.Average, DbSchema.tblReadings.MinLimit);
            Qry.LeftJoin(new ColumnPair(DbSchema.tblReadings.ReadingID, DbSchema.tblZones.ReadingID)); //ie tblReadings.ReadingID = tblZones.ReadingID
            Qry.Where(DbSchema.tblReadings.RollID.FullName + " = " + lngRollID + " AND " + DbSchema.tblReadings.ChannelNo.FullName + " = " + Channel);

            return qryDB.GetDataTable(Qry.Query());
        }

        /// <summary>
        /// Returns one row per reading of the channel, with its average, time and channel name. The
        /// name join matches on both unit and channel number, and a missing name leaves ChannelName
        /// NULL without dropping the reading.
        /// </summary>
        private DataTable GetTrendData(long lngRollID, int Channel)
        {
            QryBuilder Qry = new QryBuilder();
            Qry.Select(DbSchema.tblReadings.TableName);
            Qry.Columns(DbSchema.tblReadings.Average, DbSchema.tblChannelNames.ChannelName);
            Qry.SpecialColumn("[*] As Reading_Time", DbSchema.tblReadings.ReadingTime);
            Qry.LeftJoin(new ColumnPair(DbSchema.tblReadings.RollID, DbSchema.tblRoll.RollID)); //ie tblReadings.RollID = tblRoll.RollID
            Qry.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblChannelNames.UnitID), new ColumnPair(DbSchema.tblReadings.ChannelNo, DbSchema.tblChannelNames.ChannelNo));
            Qry.Where(DbSchema.tblReadings.RollID.FullName + " = " + lngRollID + " AND " + DbSchema.tblReadings.ChannelNo.FullName + " = " + Channel);

            return qryDB.GetDataTable(Qry.Query());
        }

        /// <summary>
        /// Returns one row per zone number, averaging that zone's values over every reading of the
        /// channel. For example, zone 5 reading 10 in one scan and 12 in another gives ZoneAverage
        /// 11. ChannelName takes the same value in every group.
        /// </summary>
        private DataTable GetProfileData(long lngRollID, int Channel)
        {
            QryBuilder Qry = new QryBuilder();
            Qry.Select(DbSchema.tblReadings.TableName);
            Qry.Columns(DbSchema.tblZones.ZoneNumber, DbSchema.tblChannelNames.ChannelName);
            Qry.SpecialColumn("AVG([*]) As ZoneAverage", DbSchema.tblZones.ZoneValue);
            Qry.LeftJoin(new ColumnPair(DbSchema.tblReadings.ReadingID, DbSchema.tblZones.ReadingID)); //ie tblReadings.ReadingID = tblZones.ReadingID
            Qry.LeftJoin(new ColumnPair(DbSchema.tblReadings.RollID, DbSchema.tblRoll.RollID)); //ie tblReadings.RollID = tblRoll.RollID
            Qry.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblChannelNames.UnitID), new ColumnPair(DbSchema.tblReadings.ChannelNo, DbSchema.tblChannelNames.ChannelNo));
            Qry.Where(DbSchema.tblReadings.RollID.FullName + " = " + lngRollID + " AND " + DbSchema.tblReadings.ChannelNo.FullName + " = " + Channel);
            Qry.GroupBy(DbSchema.tblZones.ZoneNumber);

            return qryDB.GetDataTable(Qry.Query());
        }

        /// <summary>
        /// Lists the rolls on units of type 3 that have at least one reading, with Created cast to
        /// text. Any exception returns null instead of a table.
        /// </summary>
        public DataTable GetRollReportList()
        {
            try
            {
                QryBuilder Qry = new QryBuilder();
                Qry.Select(DbSchema.tblRoll.TableName);
                Qry.Columns(DbSchema.tblRoll.RollID, DbSchema.tblRoll.ReportTitle, DbSchema.tblCustomer.Customer, DbSchema.tblRoll.ReportType, DbSchema.tblUnit.UnitName);
                Qry.SpecialColumn("CAST([*] as text)as Created", DbSchema.tblRoll.Created);
                Qry.LeftJoin(new ColumnPair(DbSchema.tblRoll.OrderID, DbSchema.tblOrders.OrderID));
                Qry.LeftJoin(new ColumnPair(DbSchema.tblOrders.CustomerID, DbSchema.tblCustomer.CustomerID));
                Qry.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblUnit.UnitID));
                Qry.Where(DbSchema.tblUnit.UnitType.Name + " = " + 3 + " AND EXISTS (Select RollID from tblReadings where tblRoll.RollID = tblReadings.RollID)");
                return qryDB.GetDataTable(Qry.Query());

            }
            catch
            {
                return null;
            }
        }      

        public DeleteInfo DeleteReport(long lngRollID)
        {
            using (DatabaseTemp.Connection dtTemp = new DatabaseTemp.Connection(qryDB))
            {
                DeleteInfo Result = new DeleteInfo();
                dtTemp.Open();

                QryBuilder Qry = new QryBuilder();

                // Zones go first because their filter looks up reading IDs in tblReadings by roll.
                // If the readings were deleted earlier, that subquery would be empty and the zones
                // would stay in place.
                Qry.Delete(DbSchema.tblZones.TableName);
                Qry.Where(DbSchema.tblZones.ReadingID.Name + " IN (SELECT " + DbSchema.tblReadings.ReadingID.Name + " FROM " + DbSchema.tblReadings.TableName + " WHERE " + DbSchema.tblReadings.RollID.Name + " = " + lngRollID.ToString() + ")");
                Result.Zones = qryDB.ExecuteNonQuery(Qry.Query(), "");

                Qry.Delete(DbSchema.tblReadings.TableName);
                Qry.Where(DbSchema.tblReadings.RollID.Name + " = " + lngRollID.ToString());
                Result.Readings = qryDB.ExecuteNonQuery(Qry.Query(), "");

                // The roll row goes last, after the rows that refer to it.
                Qry.Delete(DbSchema.tblRoll.TableName);
                Qry.Where(DbSchema.tblRoll.RollID.Name + " = " + lngRollID.ToString());
                Result.Reports = qryDB.ExecuteNonQuery(Qry.Query(), "");
                return Result;
            }     
        }

        /// <summary>
        /// Removes zone rows whose reading no longer exists in tblReadings. Readings keeps its
        /// default of 0.
        /// </summary>
        public DeleteInfo CleanDatabase()
        {
            using (DatabaseTemp.Connection dtTemp = new DatabaseTemp.Connection(qryDB))
            {
                DeleteInfo Result = new DeleteInfo();
                dtTemp.Open();

                QryBuilder Qry = new QryBuilder();

                Qry.Delete(DbSchema.tblZones.TableName);
                Qry.Where(DbSchema.tblZones.ReadingID.Name + " NOT IN (SELECT " + DbSchema.tblReadings.ReadingID.Name + " FROM " + DbSchema.tblReadings.TableName + ")");
                Result.Zones = qryDB.ExecuteNonQuery(Qry.Query(), "");

                Result.Reports = 1;
                return Result;
            }
        }

        /// <summary>
        /// Deletes any report entries that have not got any reading records.
        /// Can happen when switching off a VALRIVIA after starting a report.
        /// </summary>
        public long CleanEmptyReports()
        {
            using (DatabaseTemp.Connection dtTemp = new DatabaseTemp.Connection(qryDB))
            {
                long deleted;

                dtTemp.Open();

                QryBuilder Qry = new QryBuilder();

                Qry.Delete(DbSchema.tblRoll.TableName);
                // The correlated subquery picks rolls with no readings, and the date test also
                // requires Created to compare below date('now'), which is SQLite's current UTC
                // date.
                Qry.Where(DbSchema.tblRoll.RollID.Name + " NOT IN (SELECT " + DbSchema.tblReadings.RollID.Name + " FROM " + DbSchema.tblReadings.TableName + " WHERE " + DbSchema.tblReadings.RollID.FullName + " = " + DbSchema.tblRoll.RollID.FullName + ") AND " + DbSchema.tblRoll.Created.FullName + " < date('now')");

                deleted = qryDB.ExecuteNonQuery(Qry.Query(), "");

                return deleted;
            }
        }

        /// <summary>
        /// Sets FileNameIndex to 1 for every unit of type 3, the same unit type that
        /// GetRollReportList lists.
        /// </summary>
        public void ResetFileIndices()
        {
            using (DatabaseTemp.Connection dtTemp = new DatabaseTemp.Connection(qryDB))
            {
                dtTemp.Open();

                System.Collections.Generic.List<ColumnValuePair> ColValPairs = new System.Collections.Generic.List<ColumnValuePair>();
                ColValPairs.Add(new ColumnValuePair(DbSchema.tblUnit.FileNameIndex, 1));

                QryBuilder Qry = new QryBuilder();
                Qry.Update(DbSchema.tblUnit.TableName);
                Qry.Set(ColValPairs);
                Qry.Where(DbSchema.tblUnit.UnitType.Name + " = " + 3);

                qryDB.ExecuteNonQuery(Qry.ToString(), "");
            }
        }

        #endregion

        //===========================================================================================================================

        public DataTable GetCalTree(long lngUnitID)
        {
            // Returns the product group nodes for one unit, each with the calibration ID it links
            // to through ProdDbID. The left join leaves CalibrationID NULL for nodes without one.
            // Rows come in ascending BranchLevel, and the query sets no order within a level.
            QryBuilder Qry = new QryBuilder();
            Qry.Select(DbSchema.tblProductGroups.TableName);
            Qry.Columns(DbSchema.tblProductGroups.NodeID, DbSchema.tblProductGroups.NodeName, DbSchema.tblProductGroups.ParentNodeID, DbSchema.tblCalibration.CalibrationID, DbSchema.tblProductGroups.NodeType, DbSchema.tblProductGroups.BranchLevel);

            Qry.LeftJoin(new ColumnPair(DbSchema.tblProductGroups.ProdDbID, DbSchema.tblCalibration.CalDbID));
            Qry.Where(DbSchema.tblProductGroups.UnitID.FullName + " = " + lngUnitID);
            Qry.OrderBy(new OrderColumns(DbSchema.tblProductGroups.BranchLevel, ColumnDir.Asc));

            return qryDB.GetDataTable(Qry.Query());
        }

   }

    /// <summary>
    /// Holds the per-table results of a delete; any property the method does not set stays 0.
    /// </summary>
    public class DeleteInfo
    {
        public long Zones { get; set; }

        public long Readings { get; set; }

        public long Reports { get; set; }
    }
}
