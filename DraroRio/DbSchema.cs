/*
 * Brings a SQLite database up to the latest table layout by applying numbered migration steps, and
 * holds the table and column definitions those steps build. UpdateSchema reads the stored version
 * and runs only the one step that follows it; each step, once its changes succeed and it has
 * recorded its own version, calls UpdateSchema again. So a database at version 4 passes through
 * steps 5, 6 and 7 in turn, and the chain stops at 7, which falls into the default case. Steps 1
 * and 2 apply their changes without a transaction, while steps 3 to 7 open one and write the new
 * version number inside it before committing. A step that reports failure or throws does not call
 * UpdateSchema again, and no exception leaves the step methods.
 */
using System;
using System.Data.SQLite;
using SqLiteInterface;

namespace DraroRio
{
    public static class DbSchema
    {
        #region Schema

        /// <summary>
        /// Value written into tblRoll.ReportType; step 5 fills every roll that exists at that point
        /// with this value, 1, right after adding the column.
        /// </summary>
        public const byte REPORT_TYPE_PROFILE = 1;
        /// <summary>
        /// Second ReportType value, distinct from REPORT_TYPE_PROFILE; none of the migration steps
        /// here write it.
        /// </summary>
        public const byte REPORT_TYPE_STATIC = 2;
        
        /// <summary>
        /// Entry point for migration, and also re-entered by every step after it succeeds, which is
        /// what chains the steps together. Each call runs at most one step, chosen from the version
        /// stored in the database, so a fresh database at version 0 goes through seven nested calls
        /// before returning.
        /// </summary>
        public static void UpdateSchema( SQLiteConnection sqlConn )
        {
            // Read from the database on every call rather than tracked in a variable, because the
            // recursive calls depend on seeing the version the previous step has just written.
            int currentSchemaVersion = Schema.GetSchemaVersion( sqlConn );

            // Each case maps the current version to the step that produces the next one. Adding a
            // new step needs both a case for the current top version and a method that sets its
            // own version and then calls UpdateSchema.
            switch( currentSchemaVersion )
            {
                case 0:
                    UpdateSchemaToVersion1( sqlConn );
                    break;
                case 1:
                    UpdateSchemaToVersion2( sqlConn );
                    break;
                case 2:
                    UpdateSchemaToVersion3( sqlConn );
                    break;
                case 3:
                    UpdateSchemaToVersion4( sqlConn );
                    break;
                case 4:
                    UpdateSchemaToVersion5( sqlConn );
                    break;
                case 5:
                    UpdateSchemaToVersion6( sqlConn );
                    break;
                case 6:
                    UpdateSchemaToVersion7( sqlConn );
                    break;
                // Version 7, or any value not listed, runs nothing and ends the chain.
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the first layout: every table is created column by column, apart from tblZones,
        /// whose first two columns go through CreateTableSpecial. It uses the same static column
        /// definitions that later steps use, so editing a definition below also changes what this
        /// step creates on a new database.
        /// </summary>
        private static void UpdateSchemaToVersion1( SQLiteConnection sqlConn )
        {
            // Running success flag. Every helper call receives it and is reassigned from its
            // result, so its final value is what the last helper reported after seeing the flag
            // from all earlier calls.
            bool noFail = true;
            // Written as the stored version only when all of this step's calls report success.
            int schemaVersion = 1;  //the version we're updating to in this method.

            try
            {
                // Columns are added table by table in an order where each foreign key's target
                // table comes before it: tblProduct before tblRoll, tblRoll and tblFrames before
                // tblReadings, and tblCalibration before tblConstituentData.
                noFail = Schema.AddColumn( noFail, sqlConn, tblProduct.TableName, tblProduct.ProductID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblProduct.TableName, tblProduct.Product );

                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.RollID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.ProductID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.OrderNo );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.ReelNo );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.Length );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.Width );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.ZeroIndicator );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.MaxIndicator );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.TrendUnits );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.ProfileUnits );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.Recipe );

                noFail = Schema.AddColumn( noFail, sqlConn, tblFrames.TableName, tblFrames.FrameID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblFrames.TableName, tblFrames.FrameConnection );
                noFail = Schema.AddColumn( noFail, sqlConn, tblFrames.TableName, tblFrames.FrameName );

                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.ReadingID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.RollID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.Average );
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.MaxLimit );
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.MinLimit );
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.FrameID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.Constituent );
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.ReadingTime );

                // The two columns passed here, ReadingID and ZoneNumber, are the only tblZones
                // definitions built with an extra trailing true argument. The tblRecipe columns
                // passed to CreateTableSpecial in step 3 follow the same pattern.
                noFail = Schema.CreateTableSpecial( noFail, sqlConn, tblZones.TableName, tblZones.ReadingID, tblZones.ZoneNumber );
                noFail = Schema.AddColumn( noFail, sqlConn, tblZones.TableName, tblZones.ZoneValue );
                noFail = Schema.AddColumn( noFail, sqlConn, tblZones.TableName, tblZones.Distance );
                noFail = Schema.AddColumn( noFail, sqlConn, tblZones.TableName, tblZones.AxisVal );
                noFail = Schema.AddColumn( noFail, sqlConn, tblZones.TableName, tblZones.AxisVal );

                // tblZoneTrans links back to tblRoll through its RollID foreign key, so it comes
                // after tblRoll.
                noFail = Schema.AddColumn( noFail, sqlConn, tblZoneTrans.TableName, tblZoneTrans.ZoneTransID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblZoneTrans.TableName, tblZoneTrans.RollID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblZoneTrans.TableName, tblZoneTrans.Distance );

                noFail = Schema.AddColumn( noFail, sqlConn, tblCalibration.TableName, tblCalibration.CalibrationID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblCalibration.TableName, tblCalibration.Calibration );

                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.ConstituentID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.CalibrationID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.Damp );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.Span );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.Zero );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.RangeHi );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.RangeLo );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.AlarmHi );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.AlarmLo );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.AlertHi );
                noFail = Schema.AddColumn( noFail, sqlConn, tblConstituentData.TableName, tblConstituentData.AlertLo );

                // The && short-circuits, so the version is written only when every column step
                // succeeded. UpdateSchema is then re-entered only when that write also reports
                // success.
                if( noFail && Schema.SetSchemaVersion( sqlConn, schemaVersion ) )
                {
                    // Re-entry reads version 1 and continues with step 2.
                    UpdateSchema( sqlConn );
                }
            }
            catch( Exception ex )
            {
                // The exception ends the migration chain here and is not rethrown, so the caller
                // sees a normal return. The stored version stays at whatever was last written.
                noFail = false;
            }
        }

        /// <summary>
        /// Adds the creation time to rolls, a target to readings, and a customer table that rolls
        /// refer to, together with a report title on each roll. Like step 1, it runs without a
        /// transaction.
        /// </summary>
        private static void UpdateSchemaToVersion2( SQLiteConnection sqlConn )
        {
            bool noFail = true;
            int schemaVersion = 2;  //the version we're updating to in this method.

            try
            {
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.Created );
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.Target );

                // The customer columns are added before tblRoll.CustomerID, whose definition is a
                // foreign key naming tblCustomer and its CustomerID column.
                noFail = Schema.AddColumn( noFail, sqlConn, tblCustomer.TableName, tblCustomer.CustomerID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblCustomer.TableName, tblCustomer.Customer );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.CustomerID );
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.ReportTitle );

                // Same rule as step 1: the version is written only after all four column steps
                // succeed, and the chain continues only when that write succeeds.
                if( noFail && Schema.SetSchemaVersion( sqlConn, schemaVersion ) )
                {
                    UpdateSchema( sqlConn );
                }
            }
            catch( Exception ex )
            {
                noFail = false;
            }
        }
    
        /// <summary>
        /// Rebuilds tblFrames so each FrameConnection appears only once, then repoints every
        /// reading at the surviving frame's new ID. It also creates tblRecipe. The order matters:
        /// the copy must exist before the original is dropped, the new frames must be in place
        /// before NewID can be looked up, and the copy must stay until the readings have been
        /// remapped.
        /// </summary>
        private static void UpdateSchemaToVersion3( SQLiteConnection sqlConn )
        {
            bool noFail = true;
            int schemaVersion = 3;  //the version we're updating to in this method.

            try
            {
                // Opens a transaction, so the rebuild, the remapping and the version number are
                // committed together only when every part succeeds.
                noFail = Schema.BeginTransaction( noFail, sqlConn );

                    //Move all Frames into a temporary table.
                    noFail = Schema.CopyTable( noFail, sqlConn, tblFrames.TableName, "tblFramesCopy" );

                    //new ID column
                    Schema.TableColumns newID = new Schema.TableColumns( "tblFramesCopy", "NewID", Schema.SQLiteTypes.Integer, false, true, false );
                    // NewID sits only on the copy and will hold, for each old frame row, the
                    // FrameID of its row in the rebuilt table.
                    noFail = Schema.AddColumn( noFail, sqlConn, "tblFramesCopy", newID );

                    //Drop the original table.
                    noFail = Schema.DropTable( noFail, sqlConn, tblFrames.TableName );

                    //create the tblFrames table.
                    noFail = Schema.AddColumn( noFail, sqlConn, tblFrames.TableName, tblFrames.FrameID );
                    // The table is rebuilt from the same definitions step 1 used, where
                    // FrameConnection is declared with UNIQUE_COLUMN.
                    noFail = Schema.AddColumn( noFail, sqlConn, tblFrames.TableName, tblFrames.FrameConnection );
                    noFail = Schema.AddColumn( noFail, sqlConn, tblFrames.TableName, tblFrames.FrameName );

                    //copy the distinct frames from the temp table into the new Frames table.
                    SqLiteFunc.QryBuilder frameQry = new SqLiteFunc.QryBuilder();
                    // FrameID is left out of the column list, so each inserted row's ID comes from
                    // how the rebuilt FrameID column fills itself on insert.
                    frameQry.Insert( tblFrames.TableName );
                    frameQry.Columns( tblFrames.FrameConnection, tblFrames.FrameName );

                    // DISTINCT together with GROUP BY on FrameConnection yields one row per
                    // connection, which is what the UNIQUE_COLUMN definition of FrameConnection
                    // needs. When one connection appears with several names, SQLite takes the name
                    // from one of that group's rows.
                    string cols = "DISTINCT ";
                    cols += tblFrames.FrameConnection.Name + ", " + tblFrames.FrameName.Name;

                    // Must match the literal used in the CopyTable, AddColumn and DropTable calls,
                    // since every later query reads the copy through this name.
                    string from = "tblFramesCopy";

                    // Example: old rows (FrameID 1, connection A), (2, A) and (3, B) become two
                    // rows in the new table, one for A and one for B.
                    frameQry.InsertSelect( cols + " from " + from );
                    frameQry.GroupBy( tblFrames.FrameConnection.Name );

                    noFail = Schema.RunCommand( noFail, sqlConn, frameQry.Query() );

                    //Update the temp Frames table with the new FrameID
                    string qry = "UPDATE " + from + " SET NewID = (";
                    // Correlated subquery: each copy row takes the new FrameID of the frame with
                    // the same connection. In the example above, old rows 1 and 2 both get A's new
                    // ID, and row 3 gets B's.
                    qry += "SELECT " + tblFrames.TableName + "." + tblFrames.FrameID.Name + " FROM " + tblFrames.TableName + " WHERE " + tblFrames.TableName + "." + tblFrames.FrameConnection.Name + " = " + from + "." + tblFrames.FrameConnection.Name + " ) ";
                    // Without this EXISTS filter, a copy row with no matching connection would
                    // have NewID set to NULL, because a scalar subquery that finds no row yields
                    // NULL.
                    qry += "WHERE EXISTS (SELECT * FROM " + tblFrames.TableName + " WHERE " + tblFrames.TableName + "." + tblFrames.FrameConnection.Name + " = " + from + "." + tblFrames.FrameConnection.Name + " );";
                    noFail = Schema.RunCommand( noFail, sqlConn, qry );

                    //Update the Readings table with the new FrameIDs (for previously imported histories!)
                    qry = "UPDATE " + tblReadings.TableName + " SET " + tblReadings.FrameID.Name + " = (SELECT " + from + ".NewID FROM " + from + " WHERE " + from + "." + tblFrames.FrameID.Name + " = " + tblReadings.TableName + "." + tblReadings.FrameID.Name + " ) ";
                    // Readings are matched on their old FrameID through the copy. The EXISTS
                    // filter leaves readings whose FrameID has no row in the copy unchanged
                    // instead of setting them to NULL.
                    qry += "WHERE EXISTS ( SELECT * FROM " + from + " WHERE " + from + "." + tblFrames.FrameID.Name + " = " + tblReadings.TableName + "." + tblReadings.FrameID.Name + " );";
                    noFail = Schema.RunCommand( noFail, sqlConn, qry );

                    //remove the temporary frame table
                    noFail = Schema.DropTable( noFail, sqlConn, from );

                    //create the Recipe table.
                    noFail = Schema.CreateTableSpecial( noFail, sqlConn, tblRecipe.TableName, tblRecipe.RecipeID, tblRecipe.FrameID, tblRecipe.ChannelID );
                    // RecipeID, FrameID and ChannelID went into CreateTableSpecial above; the
                    // remaining recipe columns are added one at a time.
                    noFail = Schema.AddColumn( noFail, sqlConn, tblRecipe.TableName, tblRecipe.Zones );
                    noFail = Schema.AddColumn( noFail, sqlConn, tblRecipe.TableName, tblRecipe.Target );
                    noFail = Schema.AddColumn( noFail, sqlConn, tblRecipe.TableName, tblRecipe.RangeHi );
                    noFail = Schema.AddColumn( noFail, sqlConn, tblRecipe.TableName, tblRecipe.RangeLo );
                    noFail = Schema.AddColumn( noFail, sqlConn, tblRecipe.TableName, tblRecipe.AlarmHi );
                    noFail = Schema.AddColumn( noFail, sqlConn, tblRecipe.TableName, tblRecipe.AlarmLo );
                    noFail = Schema.AddColumn( noFail, sqlConn, tblRecipe.TableName, tblRecipe.AlertHi );
                    noFail = Schema.AddColumn( noFail, sqlConn, tblRecipe.TableName, tblRecipe.AlertLo );

                // Every statement since BeginTransaction has to succeed before the version is
                // written.
                if( noFail )
                {
                    // The version is written inside the open transaction, so it is committed
                    // together with the rebuilt tables.
                    if( Schema.SetSchemaVersion( sqlConn, schemaVersion ) )
                    {
                        Schema.Commit( noFail, sqlConn );
                        // Runs only after Commit, so this step's transaction is closed before the
                        // next step opens its own.
                        UpdateSchema( sqlConn );
                    }
                }
                else
                {
                    // Undoes everything since BeginTransaction, leaving the old tblFrames, the
                    // stored version and the readings as they were.
                    Schema.RollBack( sqlConn );
                }
            }
            catch
            {
                // The exception ends the chain without rethrowing; no later step runs during this
                // call.
                noFail = false;
            }
        }

        /// <summary>
        /// Adds one recipe column inside a transaction, then writes version 4 and continues.
        /// Existing recipe rows get no value set for the new column.
        /// </summary>
        private static void UpdateSchemaToVersion4( SQLiteConnection sqlConn )
        {
            bool noFail = true;
            int schemaVersion = 4;  //the version we're updating to in this method.

            try
            {
                // Same transaction pattern as step 3: changes and version are committed together,
                // or rolled back on failure.
                noFail = Schema.BeginTransaction( noFail, sqlConn );

                //zone width in mm column in Recipe
                noFail = Schema.AddColumn( noFail, sqlConn, tblRecipe.TableName, tblRecipe.ZoneWidth_mm );

                if( noFail )
                {
                    if( Schema.SetSchemaVersion( sqlConn, schemaVersion ) )
                    {
                        Schema.Commit( noFail, sqlConn );
                        UpdateSchema( sqlConn );
                    }
                }
                else
                {
                    Schema.RollBack( sqlConn );
                }
            }
            catch
            {
                noFail = false;
            }
        }

        /// <summary>
        /// Adds a report type to rolls and stamps every roll that already exists as a profile
        /// report.
        /// </summary>
        private static void UpdateSchemaToVersion5( SQLiteConnection sqlConn )
        {
            bool noFail = true;
            int schemaVersion = 5;  //the version we're updating to in this method.

            try
            {
                noFail = Schema.BeginTransaction( noFail, sqlConn );

                //ReportType
                noFail = Schema.AddColumn( noFail, sqlConn, tblRoll.TableName, tblRoll.ReportType );

                //Update the roll table with the report type!
                if( noFail )
                {
                    // Has no WHERE clause, so every row in tblRoll at this point gets
                    // REPORT_TYPE_PROFILE, which is 1.
                    string qry = "UPDATE " + tblRoll.TableName + " SET " + tblRoll.ReportType.Name + " = " + DbSchema.REPORT_TYPE_PROFILE + ";";
                    noFail = Schema.RunCommand( noFail, sqlConn, qry );
                }

                    // Covers both the column add and the fill-in: either one failing leads to the
                    // rollback below.
                    if( noFail )
                {
                    if( Schema.SetSchemaVersion( sqlConn, schemaVersion ) )
                    {
                        Schema.Commit( noFail, sqlConn );
                        UpdateSchema( sqlConn );
                    }
                }
                else
                {
                    Schema.RollBack( sqlConn );
                }
            }
            catch
            {
                noFail = false;
            }
        }

        /// <summary>
        /// Adds a web position to readings and sets it to 0 on every reading that already exists.
        /// </summary>
        private static void UpdateSchemaToVersion6( SQLiteConnection sqlConn )
        {
            bool noFail = true;
            int schemaVersion = 6;  //the version we're updating to in this method.

            try
            {
                noFail = Schema.BeginTransaction( noFail, sqlConn );

                //WebProfilePosition
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.WebPosition );

                //Update the readings table with a default web position of 0
                if( noFail )
                {
                    // Unconditional UPDATE: all existing readings get 0, so none of them are left
                    // with an empty WebPosition.
                    string qry = "UPDATE " + tblReadings.TableName + " SET " + tblReadings.WebPosition.Name + " = " + 0 + ";";
                    noFail = Schema.RunCommand( noFail, sqlConn, qry );
                }

                if( noFail )
                {
                    if( Schema.SetSchemaVersion( sqlConn, schemaVersion ) )
                    {
                        Schema.Commit( noFail, sqlConn );
                        UpdateSchema( sqlConn );
                    }
                }
                else
                {
                    Schema.RollBack( sqlConn );
                }
            }
            catch
            {
                noFail = false;
            }
        }

        /// <summary>
        /// Adds upper and lower alert values to readings and fills them in from each reading's
        /// limits.
        /// </summary>
        private static void UpdateSchemaToVersion7( SQLiteConnection sqlConn )
        {
            bool noFail = true;
            int schemaVersion = 7;  //the version we're updating to in this method.

            try
            {
                // The two columns and the fill-in are committed with version 7 as one unit.
                noFail = Schema.BeginTransaction( noFail, sqlConn );

                //MaxAlert, MinAlert
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.MaxAlert );
                noFail = Schema.AddColumn( noFail, sqlConn, tblReadings.TableName, tblReadings.MinAlert );

                //Update the readings table with max alert and min alert, defaulting to 20% inside the limits... except when limits are null.
                if( noFail )
                {
                    // Each alert is placed 20% of the limit span inside its limit. Example:
                    // MaxLimit 10 and MinLimit 2 give a span of 8 and an offset of 1.6, so
                    // MaxAlert becomes 8.4 and MinAlert 3.6. Rows where either limit is NULL are
                    // excluded by the WHERE clause and their alert columns are not touched.
                    string qry = "UPDATE " + tblReadings.TableName + " SET " + tblReadings.MaxAlert.Name + " = " + tblReadings.MaxLimit.Name + " - ((" + tblReadings.MaxLimit.Name + " - " + tblReadings.MinLimit.Name + ") * 0.2), " + tblReadings.MinAlert.Name + " = " + tblReadings.MinLimit.Name + " + ((" + tblReadings.MaxLimit.Name + " - " + tblReadings.MinLimit.Name + ") * 0.2) WHERE (" + tblReadings.MaxLimit.Name + " IS NOT NULL AND " + tblReadings.MinLimit.Name + " IS NOT NULL);";
                    noFail = Schema.RunCommand( noFail, sqlConn, qry );
                }

                // Same commit-or-rollback rule as the earlier transactional steps.
                if( noFail )
                {
                    if( Schema.SetSchemaVersion( sqlConn, schemaVersion ) )
                    {
                        Schema.Commit( noFail, sqlConn );
                        // Version 7 falls into the default case, so this call ends the chain.
                        UpdateSchema( sqlConn );
                    }
                }
                else
                {
                    Schema.RollBack( sqlConn );
                }
            }
            catch
            {
                noFail = false;
            }
        }

        /// <summary>
        /// Each nested class gives one table's name and its column definitions. Static field
        /// initializers run in textual order, so TableName must stay above the columns that read
        /// it, or they would see null.
        /// </summary>
        public static class tblProduct
        {
            public static readonly string TableName = "tblProduct";

            /// <summary>
            /// tblRoll.ProductID names this column as its foreign key target.
            /// </summary>
            public static readonly Schema.TableColumns ProductID = new Schema.TableColumns( tblProduct.TableName, "ProductID", Schema.SQLiteTypes.PrimaryKeyManual, false, true );
            public static readonly Schema.TableColumns Product = new Schema.TableColumns( tblProduct.TableName, "Product", Schema.SQLiteTypes.VarChar, false, true );
        }

        public static class tblCustomer
        {
            public static readonly string TableName = "tblCustomer";
            
            /// <summary>
            /// tblRoll.CustomerID names this column as its foreign key target; it is added in step
            /// 2.
            /// </summary>
            public static readonly Schema.TableColumns CustomerID = new Schema.TableColumns( tblCustomer.TableName, "CustomerID", Schema.SQLiteTypes.PrimaryKeyManual, false, true );
            public static readonly Schema.TableColumns Customer = new Schema.TableColumns( tblCustomer.TableName, "Customer", Schema.SQLiteTypes.VarChar, false, true );
        }

        /// <summary>
        /// Columns from step 1, plus Created, CustomerID and ReportTitle from step 2 and ReportType
        /// from step 5.
        /// </summary>
        public static class tblRoll
        {
            public static readonly string TableName = "tblRoll";

            public static readonly Schema.TableColumns RollID = new Schema.TableColumns( tblRoll.TableName, "RollID", Schema.SQLiteTypes.PrimaryKeyManual, false, true );
            /// <summary>
            /// Foreign key and lookup columns pass CREATE_INDEX and ALLOW_DUPLICATES in the two
            /// positions where plain columns pass false and true.
            /// </summary>
            public static readonly Schema.TableColumns ProductID = new Schema.TableColumns( tblRoll.TableName, "ProductID", Schema.SQLiteTypes.ForeignKey( Schema.SQLiteTypes.Integer, tblProduct.TableName, tblProduct.ProductID.Name ), Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES );
            public static readonly Schema.TableColumns CustomerID = new Schema.TableColumns( tblRoll.TableName, "CustomerID", Schema.SQLiteTypes.ForeignKey( Schema.SQLiteTypes.Integer, tblCustomer.TableName, tblCustomer.CustomerID.Name ), Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES );
            public static readonly Schema.TableColumns OrderNo = new Schema.TableColumns( tblRoll.TableName, "OrderNo", Schema.SQLiteTypes.VarChar, false, true );
            public static readonly Schema.TableColumns ReelNo = new Schema.TableColumns( tblRoll.TableName, "ReelNo", Schema.SQLiteTypes.VarChar, false, true );
            public static readonly Schema.TableColumns Length = new Schema.TableColumns( tblRoll.TableName, "Length", Schema.SQLiteTypes.VarChar, false, true );
            public static readonly Schema.TableColumns Width = new Schema.TableColumns( tblRoll.TableName, "Width", Schema.SQLiteTypes.VarChar, false, true );
            public static readonly Schema.TableColumns ZeroIndicator = new Schema.TableColumns( tblRoll.TableName, "ZeroIndicator", Schema.SQLiteTypes.VarChar, false, true );
            public static readonly Schema.TableColumns MaxIndicator = new Schema.TableColumns( tblRoll.TableName, "MaxIndicator", Schema.SQLiteTypes.VarChar, false, true );
            public static readonly Schema.TableColumns TrendUnits = new Schema.TableColumns( tblRoll.TableName, "TrendUnits", Schema.SQLiteTypes.VarChar, false, true );
            public static readonly Schema.TableColumns ProfileUnits = new Schema.TableColumns( tblRoll.TableName, "ProfileUnits", Schema.SQLiteTypes.VarChar, false, true );
            public static readonly Schema.TableColumns Recipe = new Schema.TableColumns( tblRoll.TableName, "Recipe", Schema.SQLiteTypes.VarChar, false, true );
            public static readonly Schema.TableColumns Created = new Schema.TableColumns( tblRoll.TableName, "Created", Schema.SQLiteTypes.DateTime, false, true );
            public static readonly Schema.TableColumns ReportTitle = new Schema.TableColumns( tblRoll.TableName, "ReportTitle", Schema.SQLiteTypes.VarChar, false, true );
            /// <summary>
            /// Added in step 5, which fills existing rolls with REPORT_TYPE_PROFILE.
            /// </summary>
            public static readonly Schema.TableColumns ReportType = new Schema.TableColumns( tblRoll.TableName, "ReportType", Schema.SQLiteTypes.Integer, Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES );
        }
        public static class tblFrames
        {
            public static readonly string TableName = "tblFrames";

            /// <summary>
            /// Used by both step 1 and the step 3 rebuild. Readings hold these IDs, so step 3 has
            /// to remap them when it renumbers frames.
            /// </summary>
            public static readonly Schema.TableColumns FrameID = new Schema.TableColumns( tblFrames.TableName, "FrameID", Schema.SQLiteTypes.PrimaryKeyManual, false, true );
            /// <summary>
            /// The only column here declared with UNIQUE_COLUMN; step 3 merges rows that share a
            /// connection before inserting into it.
            /// </summary>
            public static readonly Schema.TableColumns FrameConnection = new Schema.TableColumns( tblFrames.TableName, "FrameConnection", Schema.SQLiteTypes.VarChar, Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.UNIQUE_COLUMN );
            public static readonly Schema.TableColumns FrameName = new Schema.TableColumns( tblFrames.TableName, "FrameName", Schema.SQLiteTypes.VarChar, false, true );
        }
        /// <summary>
        /// Target comes from step 2, WebPosition from step 6, and MaxAlert and MinAlert from step
        /// 7; the rest come from step 1.
        /// </summary>
        public static class tblReadings
        {
            public static readonly string TableName = "tblReadings";

            public static readonly Schema.TableColumns ReadingID = new Schema.TableColumns( tblReadings.TableName, "ReadingID", Schema.SQLiteTypes.PrimaryKeyManual, false, true );
            public static readonly Schema.TableColumns RollID = new Schema.TableColumns( tblReadings.TableName, "RollID", Schema.SQLiteTypes.ForeignKey( Schema.SQLiteTypes.Integer, tblRoll.TableName, tblRoll.RollID.Name ), Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES );
            public static readonly Schema.TableColumns Average = new Schema.TableColumns( tblReadings.TableName, "Average", Schema.SQLiteTypes.Real, false, true );
            /// <summary>
            /// Step 7 reads this column together with MinLimit to work out the alert values.
            /// </summary>
            public static readonly Schema.TableColumns MaxLimit = new Schema.TableColumns( tblReadings.TableName, "MaxLimit", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns MinLimit = new Schema.TableColumns( tblReadings.TableName, "MinLimit", Schema.SQLiteTypes.Real, false, true );
            /// <summary>
            /// Added in step 7 and filled as MaxLimit minus 20% of the limit span.
            /// </summary>
            public static readonly Schema.TableColumns MaxAlert = new Schema.TableColumns( tblReadings.TableName, "MaxAlert", Schema.SQLiteTypes.Real, false, true );
            /// <summary>
            /// Added in step 7 and filled as MinLimit plus 20% of the limit span.
            /// </summary>
            public static readonly Schema.TableColumns MinAlert = new Schema.TableColumns( tblReadings.TableName, "MinAlert", Schema.SQLiteTypes.Real, false, true );
            /// <summary>
            /// Foreign key to tblFrames.FrameID; step 3 rewrites these values after renumbering
            /// frames.
            /// </summary>
            public static readonly Schema.TableColumns FrameID = new Schema.TableColumns( tblReadings.TableName, "FrameID", Schema.SQLiteTypes.ForeignKey( Schema.SQLiteTypes.Integer, tblFrames.TableName, tblFrames.FrameID.Name ), Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES );
            public static readonly Schema.TableColumns Constituent = new Schema.TableColumns( tblReadings.TableName, "Constituent", Schema.SQLiteTypes.VarChar, Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES );
            public static readonly Schema.TableColumns ReadingTime = new Schema.TableColumns( tblReadings.TableName, "ReadingTime", Schema.SQLiteTypes.DateTime, false, true );
            public static readonly Schema.TableColumns Target = new Schema.TableColumns( tblReadings.TableName, "Target", Schema.SQLiteTypes.Real, false, true );
            /// <summary>
            /// Added in step 6, which sets existing readings to 0.
            /// </summary>
            public static readonly Schema.TableColumns WebPosition = new Schema.TableColumns( tblReadings.TableName, "WebPosition", Schema.SQLiteTypes.Real, false, true );
        }
        public static class tblZones
        {
            public static readonly string TableName = "tblZones";

            /// <summary>
            /// Foreign key to tblReadings.ReadingID. Passed, with ZoneNumber, to CreateTableSpecial
            /// in step 1; both carry the extra trailing true argument.
            /// </summary>
            public static readonly Schema.TableColumns ReadingID = new Schema.TableColumns( tblZones.TableName, "ReadingID", Schema.SQLiteTypes.ForeignKey( Schema.SQLiteTypes.Integer, tblReadings.TableName, tblReadings.ReadingID.Name ), Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES, true );
            public static readonly Schema.TableColumns ZoneNumber = new Schema.TableColumns( tblZones.TableName, "ZoneNumber", Schema.SQLiteTypes.Int, false, true, true );
            public static readonly Schema.TableColumns ZoneValue = new Schema.TableColumns( tblZones.TableName, "ZoneValue", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns Distance = new Schema.TableColumns( tblZones.TableName, "Distance", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns AxisVal = new Schema.TableColumns( tblZones.TableName, "AxisVal", Schema.SQLiteTypes.VarChar, false, true );
        }
        public static class tblZoneTrans
        {
            public static readonly string TableName = "tblZoneTrans";

            public static readonly Schema.TableColumns ZoneTransID = new Schema.TableColumns( tblZoneTrans.TableName, "ZoneTransID", Schema.SQLiteTypes.PrimaryKeyManual, false, true );
            /// <summary>
            /// Foreign key to tblRoll.RollID, declared indexed with duplicates allowed.
            /// </summary>
            public static readonly Schema.TableColumns RollID = new Schema.TableColumns( tblZoneTrans.TableName, "RollID", Schema.SQLiteTypes.ForeignKey( Schema.SQLiteTypes.Integer, tblRoll.TableName, tblRoll.RollID.Name ), Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES );
            public static readonly Schema.TableColumns Distance = new Schema.TableColumns( tblZoneTrans.TableName, "Distance", Schema.SQLiteTypes.Real, false, true );
        }
        public static class tblCalibration
        {
            public static readonly string TableName = "tblCalibration";

            public static readonly Schema.TableColumns CalibrationID = new Schema.TableColumns( tblCalibration.TableName, "CalibrationID", Schema.SQLiteTypes.PrimaryKeyManual, false, true );
            public static readonly Schema.TableColumns Calibration = new Schema.TableColumns( tblCalibration.TableName, "Calibration", Schema.SQLiteTypes.VarChar, false, true );
        }
        public static class tblConstituentData
        {
            public static readonly string TableName = "tblConstituentData";

            /// <summary>
            /// Foreign key to tblCalibration.CalibrationID.
            /// </summary>
            public static readonly Schema.TableColumns CalibrationID = new Schema.TableColumns( tblConstituentData.TableName, "CalibrationID", Schema.SQLiteTypes.ForeignKey( Schema.SQLiteTypes.Integer, tblCalibration.TableName, tblCalibration.CalibrationID.Name ), Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES );
            /// <summary>
            /// The member is called ConstituentID, but the column it defines in the database is
            /// named Constituent, and that is the name SQL against this table uses.
            /// </summary>
            public static readonly Schema.TableColumns ConstituentID = new Schema.TableColumns( tblConstituentData.TableName, "Constituent", Schema.SQLiteTypes.Integer, Schema.SQLiteTypes.CREATE_INDEX, Schema.SQLiteTypes.ALLOW_DUPLICATES );
            public static readonly Schema.TableColumns Span = new Schema.TableColumns( tblConstituentData.TableName, "Span", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns Zero = new Schema.TableColumns( tblConstituentData.TableName, "Zero", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns Damp = new Schema.TableColumns( tblConstituentData.TableName, "Damp", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns RangeHi = new Schema.TableColumns( tblConstituentData.TableName, "RangeHi", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns RangeLo = new Schema.TableColumns( tblConstituentData.TableName, "RangeLo", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns AlarmHi = new Schema.TableColumns( tblConstituentData.TableName, "AlarmHi", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns AlarmLo = new Schema.TableColumns( tblConstituentData.TableName, "AlarmLo", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns AlertHi = new Schema.TableColumns( tblConstituentData.TableName, "AlertHi", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns AlertLo = new Schema.TableColumns( tblConstituentData.TableName, "AlertLo", Schema.SQLiteTypes.Real, false, true );
        }
        /// <summary>
        /// Created in step 3. The first three columns carry the extra trailing true argument and go
        /// through CreateTableSpecial; ZoneWidth_mm is added in step 4.
        /// </summary>
        public static class tblRecipe
        {
            public static readonly string TableName = "tblRecipe";
            public static readonly Schema.TableColumns RecipeID = new Schema.TableColumns( tblRecipe.TableName, "RecipeID", Schema.SQLiteTypes.Int, false, true, true );
            /// <summary>
            /// A plain Int column, not declared as a foreign key to tblFrames, unlike FrameID in
            /// tblReadings.
            /// </summary>
            public static readonly Schema.TableColumns FrameID = new Schema.TableColumns( tblRecipe.TableName, "FrameID", Schema.SQLiteTypes.Int, false, true, true );
            public static readonly Schema.TableColumns ChannelID = new Schema.TableColumns( tblRecipe.TableName, "ChannelID", Schema.SQLiteTypes.Int, false, true, true );
            public static readonly Schema.TableColumns Zones = new Schema.TableColumns( tblRecipe.TableName, "Zones", Schema.SQLiteTypes.Int, false, true );
            public static readonly Schema.TableColumns Target = new Schema.TableColumns( tblRecipe.TableName, "Target", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns RangeHi = new Schema.TableColumns( tblRecipe.TableName, "RangeHi", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns RangeLo = new Schema.TableColumns( tblRecipe.TableName, "RangeLo", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns AlarmHi = new Schema.TableColumns( tblRecipe.TableName, "AlarmHi", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns AlarmLo = new Schema.TableColumns( tblRecipe.TableName, "AlarmLo", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns AlertHi = new Schema.TableColumns( tblRecipe.TableName, "AlertHi", Schema.SQLiteTypes.Real, false, true );
            public static readonly Schema.TableColumns AlertLo = new Schema.TableColumns( tblRecipe.TableName, "AlertLo", Schema.SQLiteTypes.Real, false, true );
            /// <summary>
            /// Added in step 4; existing recipe rows get no value set for it by that step.
            /// </summary>
            public static readonly Schema.TableColumns ZoneWidth_mm = new Schema.TableColumns( tblRecipe.TableName, "ZoneWidth_mm", Schema.SQLiteTypes.Real, false, true );
        }

        #endregion
    }
}
