/*
 * Builds SQL with QryBuilder and runs it through one DatabaseLite instance, either to fetch roll
 * report data or to delete rolls with their readings and zones. GetReport1Data collects the trend,
 * profile and roll statistics tables into one DataSet. DeleteReport and CleanDatabase return
 * per-table counts in a DeleteInfo. Each query filters by roll by appending the numeric ID
 * directly to the WHERE text.
 */
using SqLiteInterface;
using SqLiteInterface.SqLiteFunc;
using DraroRio.Classes;
using System.Data;
using System.Linq;

namespace DraroRio
{
	/// <summary>
	/// A class for running all datasets for DataSources
	/// </summary>
	public class Queries
	{
		/// <summary>
		/// Every query method shares this field, which is created once per Queries instance from
		/// the folder passed to the constructor.
		/// </summary>
		DatabaseLite qryDB;

		public Queries(string strCompanyFolder)
		{
			qryDB = new DatabaseLite(strCompanyFolder);
		}

		#region "Reports"

		/// <summary>
		/// Get all data for report where the rollID = RepID
		/// </summary>
		/// <param name="lngRollID">The RepID to use in the where clause</param>
		/// <returns name="DataSet">DataSet containing Trend, Profile and RollStats</returns>
		public DataSet GetReport1Data(long lngRollID)
		{
			// Tables are added in the fixed order Trend, Profile, RollStats, and each is named so
			// consumers can find it by name.
			using (DataSet dsReport1Data = new DataSet())
			{
				// The three table queries run while this connection scope is open, but each table
				// is fetched through qryDB rather than through myConn.
				using (DatabaseTemp.Connection myConn = new DatabaseTemp.Connection(qryDB))
				{
					myConn.Open();
					//Get Trend Data
					using (DataTable data = GetTrendData(lngRollID))
					{
						data.TableName = "Trend";
						dsReport1Data.Tables.Add(data);
					}

					//Get Profile Data
					using (DataTable data = GetProfileData(lngRollID))
					{
						data.TableName = "Profile";
						dsReport1Data.Tables.Add(data);
					}

					//Get RollStats
					using (DataTable data = GetRollStats(lngRollID))
					{
						data.TableName = "RollStats";
						dsReport1Data.Tables.Add(data);
					}
				}
				return dsReport1Data;
			}
		}

		public DataTable GetTrendData(long lngRollID)
		{
			QryBuilder QryTrendData = new QryBuilder();
			QryTrendData.Select(DbSchema.tblReadings.TableName);
			QryTrendData.Columns(DbSchema.tblReadings.Average, DbSchema.tblReadings.Constituent);
			// The [*] in the template takes the given column, so ReadingTime comes back under the
			// alias Reading_Time.
			QryTrendData.SpecialColumn("[*] As Reading_Time", DbSchema.tblReadings.ReadingTime);
			// The numeric ID is concatenated into the text, so roll 42 produces the RollID column
			// name followed by " = 42".
			QryTrendData.Where(DbSchema.tblReadings.RollID.Name + " = " + lngRollID);
			return qryDB.GetDataTable(QryTrendData.Query());
		}

		/// <summary>
		/// Deletes a report by RollID
		/// </summary>
		/// <param name="lngRollID">RollID to delete</param>
		/// <returns>Succeeded</returns>
		public DeleteInfo DeleteReport(long lngRollID)
		{
			using (DatabaseTemp.Connection myConn = new DatabaseTemp.Connection(qryDB))
			{
				DeleteInfo DeleteCount = new DeleteInfo();
				myConn.Open();
				QryBuilder QryDeleteZones = new QryBuilder();
				QryDeleteZones.Delete(DbSchema.tblZones.TableName);
				// Zones are found through the roll's readings, so they must be deleted first; once
				// those readings are gone, this subquery would match nothing and the zones would
				// remain.
				QryDeleteZones.Where(DbSchema.tblZones.ReadingID.Name + " IN (SELECT " + DbSchema.tblReadings.ReadingID.Name + " FROM " + DbSchema.tblReadings.TableName + " WHERE " + DbSchema.tblReadings.RollID.Name + " = " + lngRollID + ")");
				DeleteCount.Zones = qryDB.ExecuteNonQuery(QryDeleteZones.Query());

				QryBuilder QryDeleteReadings = new QryBuilder();
				QryDeleteReadings.Delete(DbSchema.tblReadings.TableName);
				QryDeleteReadings.Where(DbSchema.tblReadings.RollID.Name + " = " + lngRollID);
				DeleteCount.Readings = qryDB.ExecuteNonQuery(QryDeleteReadings.Query());

				QryBuilder QryDeleteReport = new QryBuilder();
				QryDeleteReport.Delete(DbSchema.tblRoll.TableName);
				QryDeleteReport.Where(DbSchema.tblRoll.RollID.Name + " = " + lngRollID);
				// Each count holds what ExecuteNonQuery returned for its own statement, giving
				// zones, readings and roll rows separately.
				DeleteCount.Reports = qryDB.ExecuteNonQuery(QryDeleteReport.Query());
				return DeleteCount;
			}
		}

		/// <summary>
		/// Deletes zones that no longer belong to a reading
		/// </summary>
		/// <returns>Succeeded</returns>
		public DeleteInfo CleanDatabase()
		{
			using (DatabaseTemp.Connection myConn = new DatabaseTemp.Connection(qryDB))
			{
				DeleteInfo DeleteCount = new DeleteInfo();
				myConn.Open();
				QryBuilder QryDeleteZones = new QryBuilder();
				QryDeleteZones.Delete(DbSchema.tblZones.TableName);
				// Removes every zone whose ReadingID matches no existing reading, whatever roll it
				// came from.
				QryDeleteZones.Where(DbSchema.tblZones.ReadingID.Name + " NOT IN (SELECT " + DbSchema.tblReadings.ReadingID.Name + " FROM " + DbSchema.tblReadings.TableName + ")");
				DeleteCount.Zones = qryDB.ExecuteNonQuery(QryDeleteZones.Query());

				// Reports is set to 1 regardless of what was deleted, and Readings stays 0, so
				// only Zones reflects this pass.
				DeleteCount.Reports = 1;
				return DeleteCount;
			}
		}

		/// <summary>
		/// Get Profile data where RollID = lngRolID
		/// </summary>
		/// <param name="lngRollID">Roll Id to use in the WHERE statement</param>
		/// <returns>Profile Data Table</returns>
		public DataTable GetProfileData(long lngRollID)
		{
			QryBuilder QryProfileData = new QryBuilder();
			QryProfileData.Select(DbSchema.tblZones.TableName);
			QryProfileData.Columns(DbSchema.tblZones.ZoneNumber, DbSchema.tblReadings.Constituent);
			// Rows are grouped by ZoneNumber, so each result averages every ZoneValue for that
			// zone across the roll's readings.
			QryProfileData.SpecialColumn("AVG([*]) As ZoneAverage", DbSchema.tblZones.ZoneValue);
			QryProfileData.LeftJoin(DbSchema.tblZones.ReadingID, DbSchema.tblReadings.ReadingID);
			// Filtering on a readings column after the left join drops any zone that has no
			// matching reading.
			QryProfileData.Where(DbSchema.tblReadings.RollID.Name + " = " + lngRollID);
			QryProfileData.GroupBy(DbSchema.tblZones.ZoneNumber);
			return qryDB.GetDataTable(QryProfileData.Query());
		}

		/// <summary>
		/// Get RollStats where RolllID = lngRollID
		/// </summary>
		/// <param name="lngRollID">Roll Id to use in the WHERE statement</param>
		/// <returns>RollStats DataTable</returns>
		public DataTable GetRollStats(long lngRollID)
		{
			QryBuilder qryRollStats = new QryBuilder();
			qryRollStats.Select(DbSchema.tblRoll.TableName);
			qryRollStats.Columns(DbSchema.tblRoll.OrderNo, DbSchema.tblRoll.ReelNo, DbSchema.tblRoll.ReportTitle
					, DbSchema.tblCustomer.Customer, DbSchema.tblProduct.Product, DbSchema.tblRoll.Width, DbSchema.tblRoll.Length);
			qryRollStats.SpecialColumn("Min([*]) As RollStart", DbSchema.tblReadings.ReadingTime);
			// RollStart is the earliest ReadingTime as stored, while RollEnd is the latest one
			// reformatted to minute precision.
			qryRollStats.SpecialColumn("strftime('%Y-%m-%d %H:%M', Max([*])) As RollEnd", DbSchema.tblReadings.ReadingTime);
			qryRollStats.SpecialColumn("Min([*]) As MinimumLimit", DbSchema.tblReadings.MinLimit);
			qryRollStats.SpecialColumn("Max([*]) As MaximumLimit", DbSchema.tblReadings.MaxLimit);
			// For averages of 1.234, 2.0 and 3.1, the three rounded columns give 1.23, 3.1 and
			// 2.11.
			qryRollStats.SpecialColumn("ROUND(Min([*]),2) As MinReading", DbSchema.tblReadings.Average);
			qryRollStats.SpecialColumn("ROUND(Max([*]),2) As MaxReading", DbSchema.tblReadings.Average);
			qryRollStats.SpecialColumn("ROUND(Avg([*]),2) As AvgReading", DbSchema.tblReadings.Average);
			qryRollStats.SpecialColumn("Avg([*]) As TargetValue", DbSchema.tblReadings.Target);
			qryRollStats.SpecialColumn("COUNT([*]) As NoOfScans", DbSchema.tblReadings.ReadingID);
			qryRollStats.SpecialColumn("Avg([*]) As WebPosition", DbSchema.tblReadings.WebPosition);
			// Readings, product and customer are left joined with no GROUP BY, so the query
			// returns a single row; a roll with no readings still gets its own fields, with
			// NoOfScans 0 and empty aggregates.
			qryRollStats.LeftJoin(DbSchema.tblRoll.RollID, DbSchema.tblReadings.RollID);
			qryRollStats.LeftJoin(DbSchema.tblRoll.ProductID, DbSchema.tblProduct.ProductID);
			qryRollStats.LeftJoin(DbSchema.tblRoll.CustomerID, DbSchema.tblCustomer.CustomerID);
			// RollID is a column of both tblRoll and tblReadings in this join, so this filter uses
			// FullName, unlike the Name used by the other queries.
			qryRollStats.Where(DbSchema.tblRoll.RollID.FullName + " = " + lngRollID);
			return qryDB.GetDataTable(qryRollStats.Query());
		}

		#endregion
	}

	/// <summary>
	/// Holds the row counts from one delete pass, with one property per table.
	/// </summary>
	public class DeleteInfo
	{
		public long Zones { get; set; }
		public long Readings { get; set; }
		public long Reports { get; set; }
	}
}
