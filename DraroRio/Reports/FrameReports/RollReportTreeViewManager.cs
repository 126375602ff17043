/*
 * Fills a TreeView with roll reports from database rows, grouped three levels deep: by customer,
 * unit name and short date, or with the date first. AddData reads a row through DateID and finds
 * or creates each group node by name with GetChildNode. It then adds a leaf named by the roll ID
 * and tagged with a ReportID holding the stored date and report type. SortByDate installs a
 * comparer that orders tagged leaves by their stored dates and other nodes by date text when both
 * parse, else by text. GetReportType reads the type back from a node's tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using DraroRio.Database;

namespace DraroRio.Reports.FrameReports
{
    public class RollReportTreeViewManager
    {
        private TreeView trvLocal;

        TreeLevel LevelName;  //Keep the required level information
        /// <summary>
        /// Starts null; nothing in this class reads or changes it afterwards.
        /// </summary>
        public string ReturnToNode;     //Node Seen before load frame report window.

        //Public Methods:
        public RollReportTreeViewManager(TreeView trvPrm)
        {
            trvLocal = trvPrm;
            ReturnToNode = null;
        }
        
        public void AddData(DataRow drw, bool DateFirst = false)
        {
            DateID ID = new DateID(drw);

            // A created date that does not match sqlDateFormat gives empty text, and the row is
            // then skipped.
            string ReportDate = ShortDateString(ID.ReportDateType.ReportDate);
            if (ReportDate.Length == 0) { ID.Valid = false; }
            
            if (ID.Valid)
            {
                // DateFirst gives date, customer, unit; otherwise customer, unit, date.
                if (DateFirst)
                { LevelName = new TreeLevel(ReportDate, ID.Customer, ID.FrameName); }
                else
                { LevelName = new TreeLevel(ID.Customer, ID.FrameName, ReportDate); }

                // Each call returns the children of the found or created node, so the three calls
                // walk one level deeper each time.
                TreeNodeCollection Parent1 = GetChildNode(trvLocal.Nodes, LevelName.Top1);
                TreeNodeCollection Parent2 = GetChildNode(Parent1, LevelName.Middle2);
                TreeNodeCollection Parent3 = GetChildNode(Parent2, LevelName.Middle3);

                TreeNode NewNode = new TreeNode(ID.ReportName);
                ID.ID.ToString();
                // The node's text is the report title and its Name is the roll ID, so leaves can
                // be found by ID.
                NewNode.Name = ID.ID.ToString();
                NewNode.Tag = ID.ReportDateType;
                Parent3.Add(NewNode);
            }            
        }

        /// <summary>
        /// Matches on Name, ignoring case in the invariant culture, and takes the first hit. "Mill
        /// A" and "MILL A" share one node, which keeps the text it was created with.
        /// </summary>
        private TreeNodeCollection GetChildNode(TreeNodeCollection NodeParent, string NodeChildName)
        {
            TreeNode node = null;
            foreach (TreeNode child in NodeParent)
            {
                if (string.Equals(child.Name, NodeChildName, StringComparison.InvariantCultureIgnoreCase))
                { node = child; break; }
            }
            if (node == null)
            {
                node = new TreeNode(NodeChildName);   //Create Text box name
                node.Name = NodeChildName;
                NodeParent.Add(node);
            }
            return node.Nodes;
        }

        private string ShortDateString(string strLongDate)
        {
            DateTime dateValue = DateTime.Now;
            // On success the parsed date is formatted as the current culture's short date, so
            // group text depends on the machine's culture.
            if (!DateTime.TryParseExact(strLongDate, SqLiteInterface.SqLiteFunc.sqlDateFormat,
                                       CultureInfo.InvariantCulture,
                                       DateTimeStyles.NoCurrentDateDefault,
                                       out dateValue))
            {
                return string.Empty;
            }
            return dateValue.ToShortDateString();
        }

        public void SortByDate()
        {
            // Assigning a sorter makes the TreeView sort its nodes with it.
            trvLocal.TreeViewNodeSorter = new SortDate(); 
        }

        public int GetReportType(TreeNode node)
        {
            if (node.Tag != null)
            {
                // A leaf's Tag must be a ReportID or this cast throws. Group nodes have no tag and
                // report Live.
                ReportID ridType = (ReportID)node.Tag;
                return ridType.ReportType;
            }
            return (int)rStructReportTypes.Live;
        }

        //Classes
        class SortDate : System.Collections.IComparer       //Custom sorting tree's like Explorer. Lowest date is at the top.
        {
            /// <summary>
            /// Both tagged: their stored dates are parsed in the current culture, and a failed
            /// parse throws. Otherwise two texts that both parse as dates compare chronologically,
            /// so "2/1" and "10/1" sort by date. Anything else falls back to a culture-aware text
            /// compare.
            /// </summary>
            public int Compare(object x, object y)
            {
                TreeNode NodeX = x as TreeNode;
                TreeNode NodeY = y as TreeNode;

                DateTime parsed;            //If the nodes can be parsed into DateTime just ensure they are in date order
                // Only when both nodes are tagged. A tagged node against an untagged one is
                // compared by text.
                if (NodeX.Tag != null && NodeY.Tag != null)
                {
                    ReportID nodeTX = (ReportID)NodeX.Tag;
                    ReportID nodeTY = (ReportID)NodeY.Tag;
                    DateTime dtmX = DateTime.Parse(nodeTX.ReportDate);      //Use dates stored in database
                    DateTime dtmY = DateTime.Parse(nodeTY.ReportDate);
                    return DateTime.Compare(dtmX, dtmY);
                }
                else
                {
                    if (DateTime.TryParse(NodeX.Text, out parsed))
                    {
                        if (DateTime.TryParse(NodeY.Text, out parsed))
                        {
                            DateTime dtmX = Convert.ToDateTime(NodeX.Text);
                            DateTime dtmY = Convert.ToDateTime(NodeY.Text);
                            return DateTime.Compare(dtmX, dtmY);
                        }
                    }
                }
                return String.Compare(NodeX.Text, NodeY.Text);
            }
        }

        class DateID    //Contains the ID of the selected row as its constituents, Date, CustomerName, and FrameName.
        {
            public ReportID ReportDateType;
            public long ID;         //The unique identifier that will be used for developing a report
            public string Customer;
            public string ReportName;
            public string FrameName;
            public bool Valid;
            /// <summary>
            /// Defaults to Live. A null column keeps that default, but a non-numeric value makes
            /// TryParse set 0.
            /// </summary>
            private int ReportType = (int)rStructReportTypes.Live;

            public DateID(DataRow drw)
            {
                //First entries can be blank so insert null values
                Valid = true;
                // A null customer becomes a translated placeholder, so the row still appears. A
                // null unit name or a non-numeric roll ID marks the row invalid instead.
                if (drw[DbSchema.tblCustomer.Customer.Name] == DBNull.Value)
                { Customer = Language.Translate("No Customer Name"); }
                else
                { Customer = drw[DbSchema.tblCustomer.Customer.Name].ToString(); }

                if (drw[DbSchema.tblUnit.UnitName.Name] == DBNull.Value)
                { Valid = false; }
                else { FrameName = drw[DbSchema.tblUnit.UnitName.Name].ToString(); }

                // A null Created value gives empty text, which later fails date parsing and makes
                // AddData skip the row.
                string strDate = drw[DbSchema.tblRoll.Created.Name].ToString();
                string strReportType = DbSchema.tblRoll.ReportType.Name;
                
                if(drw[strReportType] != DBNull.Value)
                {
                    int.TryParse(drw[strReportType].ToString(), out ReportType);
                }
                ReportDateType = new ReportID(strDate,ReportType);

                if (!long.TryParse(drw[DbSchema.tblRoll.RollID.Name].ToString(), out ID))
                { Valid = false; }

                // A null title gives an empty leaf text.
                ReportName = drw[DbSchema.tblRoll.ReportTitle.Name].ToString();
            }
        }

        class ReportID
        {
            public string ReportDate;
            public int ReportType;

            public ReportID(string ReportDate, int ReportType)
            {
                this.ReportDate = ReportDate;
                this.ReportType = ReportType;
            }
            
        }

        /// <summary>
        /// Holds exactly three level names. Any other count leaves Valid false and the names null.
        /// </summary>
        class TreeLevel
        {
            public TreeLevel(params string[] levels)
            {
                NoOfLevels = 3;
                Valid = false;
                int max = levels.Length;

                if (max != NoOfLevels) { return; }

                Top1 = levels[0];
                Middle2 = levels[1];
                Middle3 = levels[2];
                
                Valid = true;
            }

            public int NoOfLevels { get; private set; }
            public string Top1 { get; private set; }
            public string Middle2 { get; private set; }
            public string Middle3 { get; private set; }
            public bool Valid { get; private set; }
        }
    }
}
