using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqLiteInterface
{
    /// <summary>
    /// Query building class
    /// </summary>
    public class QryBuilder
    {
        #region Properties

        private enum qType
        {
            Select
            , Insert
            , Update
            , Delete
        }

        /// <summary>
        /// Separator state for column lists. Empty before the first column and "," after it, so
        /// Columns, ColumnsFull and the special column methods share one comma sequence within each
        /// SELECT part.
        /// </summary>
        string strPlural = String.Empty;
        /// <summary>
        /// Prefix for the first InsertValues call only. Later calls prepend "," so all values land
        /// inside one Values(...) list.
        /// </summary>
        string strInsertValues = ")  Values(";
        /// <summary>
        /// Set true once Values( has been opened. Where or Query then appends the single ")" and
        /// clears the flag so the brace is closed only once.
        /// </summary>
        bool blClosingBraceNeeded = false;
        string strInsertSelect = ") SELECT ";
        /// <summary>
        /// Reset by UnionAll and Union so each union part starts its own GROUP BY. Each part's qGroup
        /// is emitted when that part is closed, and the last part's at the end of the statement.
        /// </summary>
        string strGroupPlural = " GROUP BY ";
        /// <summary>
        /// Reset when a new statement starts, so every OrderBy call in the statement extends one ORDER BY list.
        /// </summary>
        string strOrderPural = " ORDER BY ";

        private qType queryType;

        /// <summary>
        /// Tracks whether a table's FROM clause (or its table name for INSERT, UPDATE and DELETE)
        /// is already in the text. This stops CheckTableApplied from emitting it a second time.
        /// </summary>
        protected class TableDetails
        {
            private string tableName;
            private bool applied;
            public string Name { get { return this.tableName; } private set { this.tableName = value; } }
            public Boolean Applied { get { return this.applied; } set { this.applied = value; } }

            public TableDetails(string Name)
            {
                this.Name = Name;
                this.Applied = false;
            }
        }

        private List<TableDetails> TableList;
        /// <summary>
        /// Index of the most recently added table. Only this table is checked by CheckTableApplied,
        /// so FROM is emitted for the current union part.
        /// </summary>
        private int TableListCounter;

        private StringBuilder qBuilder;
        private StringBuilder qJoin;
        private StringBuilder qGroup;
        private StringBuilder qOrder;
        private StringBuilder qValues;

        #endregion

        private void CreateTableList(string TableName)
        {
            TableList = new List<TableDetails>();
            AddTableToList(TableName);
        }

        private void AddTableToList(string TableName)
        {
            TableList.Add(new TableDetails(TableName));
            // Points the counter at the newly added table. For example, after Select and then one
            // Union, the count is 2 and the counter is 1.
            TableListCounter = TableList.Count - 1;
        }

        /// <summary>
        /// Creates fresh buffers for each new statement. Without this, joins, groups, orders and
        /// SET text from a previous query would leak into the next one.
        /// </summary>
        private void SetUpStingHolders()
        {
            qJoin = new StringBuilder();
            qGroup = new StringBuilder();
            qOrder = new StringBuilder();
            qValues = new StringBuilder();
            strPlural = String.Empty;
            strInsertValues = ")  Values(";
            strInsertSelect = ") SELECT ";
            strGroupPlural = " GROUP BY ";
            strOrderPural = " ORDER BY ";
            blClosingBraceNeeded = false;
        }
        #region Query Start Types

        /// <summary>
        /// SELECT SELECT .... FROM **table**
        /// </summary>
        /// <param name="table">Primary Table</param>
        public void Select(string table)
        {
            queryType = qType.Select;
            CreateTableList(table);
            qBuilder = new StringBuilder("SELECT ");
            SetUpStingHolders();            
        }

        /// <summary>
        /// INSERT INTO **Table** (Table Columns List etc.....)
        /// </summary>
        /// <param name="table">Primary Table</param>
        public void Insert(string table)
        {
            queryType = qType.Insert;
            CreateTableList(table);
            qBuilder = new StringBuilder("INSERT INTO " + table + " (");
            // INSERT already names its table in the text, so it is marked applied to keep
            // CheckTableApplied from adding a FROM clause.
            TableList[TableListCounter].Applied = true;
            SetUpStingHolders();
        }

        /// <summary>
        /// UPDATE **Table**
        /// </summary>
        /// <param name="table">Primary Table</param>
        public void Update(string table)
        {
            queryType = qType.Update;
            CreateTableList(table);
            TableList[TableListCounter].Applied = true;
            qBuilder = new StringBuilder("UPDATE " + table + " ");
            SetUpStingHolders();
        }

        /// <summary>
        /// DELETE FROM **Table**
        /// </summary>
        /// <param name="table">Primary Table</param>
        public void Delete(string table)
        {
            queryType = qType.Delete;
            CreateTableList(table);
            TableList[TableListCounter].Applied = true;
            qBuilder = new StringBuilder("DELETE FROM " + table + " ");
            SetUpStingHolders();
        }

        #endregion

        #region compound quires

        /// <summary>
        /// Adds a subsequent select UNION ALL part for a statement
        /// </summary>
        /// <param name="table">The next table to be queried</param>
        public void UnionAll(string table)
        {
            // Closes the previous part with its FROM and joins before the new SELECT begins, so
            // the earlier table's FROM is not lost.
            CheckTableApplied();
            qBuilder.Append(qGroup.ToString());
            qGroup.Length = 0;
            qBuilder.Append(" UNION ALL SELECT ");
            AddTableToList(table);
            // Restarts the comma sequence so the first column of the new SELECT part gets no
            // leading comma.
            strPlural = String.Empty;
            strGroupPlural = " GROUP BY ";
        }

        /// <summary>
        /// Adds a subsequent select UNION part for a statement
        /// </summary>
        /// <param name="table">The next table to be queried</param>
        public void Union(string table)
        {
            CheckTableApplied();
            qBuilder.Append(qGroup.ToString());
            qGroup.Length = 0;
            qBuilder.Append(" UNION SELECT ");
            AddTableToList(table);
            strPlural = String.Empty;
            strGroupPlural = " GROUP BY ";
        }

        #endregion

        #region Secondary Types

        /// <summary>
        /// Adds Selects the columns to be queried or handles the updates (rows to change) and inserts (columns to insert to)
        /// </summary>
        /// <param name="cols">Columns to be included in the operation</param>
        public void Columns(params Schema.TableColumns[] cols)
        {
            switch (queryType)
            {
                case qType.Select:
                    // SELECT uses qualified names. INSERT below uses bare names because the column
                    // list follows INSERT INTO table.
                    for (int i = 0; i < cols.Length; i++)
                    {
                        qBuilder.Append(strPlural + cols[i].FullName + " ");
                        strPlural = ",";
                    }
                    break;
                case qType.Insert:
                    for (int i = 0; i < cols.Length; i++)
                    {
                        qBuilder.Append(strPlural + cols[i].Name + " ");
                        strPlural = ",";
                    }
                    break;
            }
        }

        /// <summary>
        /// Same as Columns but using the full names instead of the short names wgen using Inserts.
        /// </summary>
        public void ColumnsFull(params Schema.TableColumns[] cols)
        {
            switch (queryType)
            {
                case qType.Select:
                case qType.Insert:
                    for (int i = 0; i < cols.Length; i++)
                    {
                        qBuilder.Append(strPlural + cols[i].FullName + " ");
                        strPlural = ",";
                    }
                    break;
            }
        }


        /// <summary>
        /// Sets columns to the values stated in a Updates.
        /// </summary>
        /// <param name="Sets">List containig the table columns and the value to be set</param>
        public void Set(List<ColumnValuePair> Sets)
        {
            string Separator = string.Empty;

            if (queryType == qType.Update)
            {
                int start = qValues.Length;
                if (start > 0) Separator = ", ";
                // Adds "SET " only on the first call. Only the pairs added by this call are
                // appended to qBuilder.
                if (qValues.Length == 0)
                {
                    qValues.Append("SET ");
                }

                for (int i = 0; i < Sets.Count; i++)
                {
                    // Formats the value through SqLiteFunc, unlike SetSpecial, which inserts the
                    // value text exactly as given.
                    string s = SqLiteFunc.FormatValue(Sets[i].Value);
                    qValues.Append(Separator + Sets[i].Column.Name + " = " + s);
                    Separator = ", ";
                }

                qBuilder.Append(qValues.ToString(start, qValues.Length - start) + " ");
            }
        }

        /// <summary>
        /// Sets columns to the values stated in a Updates without adding any extra string decorations such as the Datetime Casts
        /// </summary>
        /// <param name="Sets">List containig the table columns and the value to be set</param>
        public void SetSpecial(List<ColumnValuePair> Sets)
        {
            string Separator = string.Empty;
            if (queryType == qType.Update)
            {
                int start = qValues.Length;
                if (start > 0) Separator = ", ";
                if (qValues.Length == 0)
                {
                    qValues.Append("SET ");
                }

                for (int i = 0; i < Sets.Count; i++)
                {
                    // The value is concatenated raw, so callers must supply valid SQL text,
                    // including quotes for strings.
                    qValues.Append(Separator + Sets[i].Column.Name + " = " + Sets[i].Value);
                    Separator = ", ";
                }

                qBuilder.Append(qValues.ToString(start, qValues.Length - start) + " ");
            }
        }


        /// <summary>
        /// Handles Special sections with {} placeholder fields and makes the appropriate table colum substitutions.
        /// </summary>
        public void SpecialColumns(string strSpecial, params Schema.TableColumns[] cols)
        {
            // Placeholders {0}..{n-1} map to cols by position. Placeholders with no matching
            // column stay in the text unchanged.
            for (int i = 0; i < cols.Length; i++)
            {
                if (strSpecial.Contains("{" + i + "}"))
                {
                    strSpecial = strSpecial.Replace("{" + i + "}", cols[i].FullName);
                }
            }

            qBuilder.Append(strPlural + strSpecial + " ");
            // Uses ", " where the other column methods use ","; both produce a valid separator.
            strPlural = ", ";
        }

        /// <summary>
        /// Handles Special sections with a [*] placeholder field and makes the appropriate table colum substitutions. 
        /// </summary>
        public void SpecialColumn(string strSpecial, Schema.TableColumns col)
        {
            // If "[*]" is absent, nothing is appended and the comma state is unchanged.
            if (strSpecial.Contains("[*]"))
            {
                qBuilder.Append(strPlural + strSpecial.Replace("[*]", col.FullName) + " ");
                strPlural = ",";
            }
        }




        /// <summary>
        /// Adds the Values of an INSERT statment, adding a closing brace after the first parameter.
        /// </summary>
        public void InsertValues(string strValue)
        {
            // The closing ")" is deferred to Where or Query, so the values list can keep growing
            // across several calls.
            blClosingBraceNeeded = true;
            qBuilder.Append(strInsertValues + strValue + " ");
            strInsertValues = ",";
        }

        /// <summary>
        /// Adds INSERT VALUES....
        /// </summary>
        public void InsertSelect(string strValue)
        {
            // The select list is appended directly. No FROM is added for it because the INSERT
            // table is already marked applied.
            qBuilder.Append(strInsertSelect + strValue + " ");
            strInsertSelect = ",";
        }

        /// <summary>
        /// Handles creating the Joins for a select statemtn
        /// </summary>
        /// <param name="Columns">Pair of tables columns to join on</param>
        public void LeftJoin(params ColumnPair[] Columns)
        {
            int colCount = Columns.Length;
            if (colCount > 0)
            {
                // The joined table is taken from the first pair's Right column. All pairs are
                // expected to share that table.
                string tblName = Columns[0].Right.ParentName;
                string Connector = string.Empty;

                // Joins are buffered and only written into the text when CheckTableApplied emits
                // FROM. LeftJoin must therefore be called before Where or Query for the current
                // table.
                qJoin.Append(" LEFT JOIN " + tblName + " ON (");

                for (int i = 0; i < colCount; i++)
                {
                    qJoin.Append(Connector + Columns[i].Left.FullName + " = " + Columns[i].Right.FullName);
                    Connector = " AND ";
                }

                qJoin.Append(") ");
            }
        }

        /// <summary>
        /// Adds GROUP BY columns.
        /// </summary>
        public void GroupBy(params Schema.TableColumns[] grpColumn)
        {
            for (int i = 0; i < grpColumn.Length; i++)
            {
                qGroup.Append(strGroupPlural + grpColumn[i].FullName);
                strGroupPlural = ", ";
            }
        }

        /// <summary>
        /// Adds OrderBy columns.
        /// </summary>
        public void OrderBy(params OrderColumns[] ordColumn)
        {
            for (int i = 0; i < ordColumn.Length; i++)
            {
                qOrder.Append(strOrderPural + ordColumn[i].Column.FullName + " " + ordColumn[i].Dir);
                strOrderPural = ", ";
            }
        }

        /// <summary>
        /// Adds raw strings to Grpup By columns.
        /// </summary>
        public void GroupBy(params string[] grpColumn)
        {
            for (int i = 0; i < grpColumn.Length; i++)
            {
                qGroup.Append(strGroupPlural + grpColumn[i]);
                strGroupPlural = ", ";
            }
        }

        /// <summary>
        /// Adds a Where Clause to the SQL statment
        /// </summary>
        public void Where(string strCriteria)
        {
            // The closing brace must come before WHERE because it belongs to the INSERT values
            // list.
            string strClosingBrace = string.Empty;
            switch (queryType)
            {
                case qType.Select:
                case qType.Insert:
                case qType.Update:
                case qType.Delete:
                    if (blClosingBraceNeeded == true)
                    {
                        strClosingBrace = ")";
                        blClosingBraceNeeded = false;
                    }
                    // FROM and the joins must precede WHERE. Calling Where twice would append a
                    // second WHERE rather than an AND.
                    CheckTableApplied();
                    qBuilder.Append(strClosingBrace + " WHERE " + strCriteria);
                    break;
            }
        }
        #endregion 

        #region Functions

        private void CheckTableApplied()
        {
            if (!TableList[TableListCounter].Applied)
            {
                // Emits the FROM clause for the current table together with all joins buffered for
                // this part.
                qBuilder.Append(" FROM " + TableList[TableListCounter].Name + qJoin.ToString());
                qJoin.Length = 0;
                TableList[TableListCounter].Applied = true;
            }
        }

        /// <summary>
        /// Actually returns the string Query that has been generated.
        /// </summary>
        public string Query()
        {
            // Returns an empty string if none of Select, Insert, Update or Delete has been called.
            if (!(qBuilder == null))
            {
                if (qBuilder.Length > 0)
                {
                    CheckTableApplied();

                    if (blClosingBraceNeeded == true)
                    {
                        qBuilder.Append(")");
                        blClosingBraceNeeded = false;
                    }

                    // Group and order text always goes after everything else, so it applies to the
                    // final union part.
                    return qBuilder.ToString() + qGroup.ToString() + qOrder.ToString() + ";";
                }
            }
            return string.Empty;
        }

        #endregion

        public override string ToString()
        {
            return Query();
        }
    }
}
