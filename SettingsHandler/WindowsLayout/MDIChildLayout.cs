/*
 * Keeps one DataTable row per MDI child form, holding the form, its name, its position and size as
 * percentages of the MDI client size, and a z-order. The client size comes from a delegate on
 * every conversion, so stored layouts scale with the parent window. InitialiseLayout reads saved
 * LayoutDetails from SavedWindowsLayout and copies them onto rows that are already registered
 * through AddToTable. It then applies those rows to the forms. Sort reorders the rows by screen
 * position and rebuilds LayOutList, which Save passes back to SavedWindowsLayout. Sort does
 * nothing until InitialiseLayout has set Initialised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SettingsHandler;
using SettingsHandler.CommonClasses;

namespace SettingsHandler.WindowsLayout
{
    public class MDIChildLayout
    {
        #region MDI Size Management

        /// <summary>
        /// Base file name handed to SavedWindowsLayout for storing the layout.
        /// </summary>
        private const string SETTINGS_FILENAME = "WindowsLayout";
        /// <summary>
        /// Returns the current MDI client size in pixels; every percentage conversion in this class
        /// calls it again rather than caching a size.
        /// </summary>
        public delegate Size TrueMDISizeDel();

        /// <summary>
        /// Row order is the sort order used by Sort and SortXandY; LoadListIntoSet replaces this
        /// table with a re-sorted copy, so never hold a reference to it outside this class.
        /// </summary>
        private DataTable FormOrder;
        
        private TrueMDISizeDel CurrentMdiSize;

        private SavedWindowsLayout SavedLayout;

        /// <summary>
        /// Null until InitialiseLayout or Sort fills it; Save hands it to SavedLayout as it stands.
        /// </summary>
        private List<LayoutDetails> mLayOutList;
        public List<LayoutDetails> LayOutList 
        {
            get { return mLayOutList; }
            set { mLayOutList = value; }
        }
        
        /// <summary>
        /// Gates Sort; InitialiseLayout sets it, and Close and Clear reset it.
        /// </summary>
        private bool blInitialised;
        public bool Initialised 
        {
            get { return blInitialised; }
            private set { blInitialised = value; }
        }

        /// <summary>
        /// Reads and writes go through SavedLayout. With no SavedLayout, reads give Vertically and
        /// writes are dropped. Custom turns off form activation in Sort and SetSizeAndPosition, and
        /// makes SortXandY use stored percentages instead of live form locations.
        /// </summary>
        public int TileType
        {
            get
            {
                if (SavedLayout != null)
                {
                    return SavedLayout.TileType;
                }
                else
                    return TileTypes.Vertically;
            }
            set
            {
                if (SavedLayout != null)
                {
                    SavedLayout.TileType = value;
                }
            }
        }

        /// <summary>
        /// Held only by AddToTable and UpdateClientSize; the other methods change FormOrder without
        /// it.
        /// </summary>
        object UpdateLock = new object();

        public MDIChildLayout(string prmCompany, int instance, TrueMDISizeDel prmMDI)
        {
            Initialised = false;
            CurrentMdiSize = prmMDI;
            LayOutList = null;
            // The table must exist before any AddToTable call, and InitialiseLayout needs
            // SavedLayout, so both are built here.
            InitialiseTable();
            SavedLayout = new SavedWindowsLayout(SETTINGS_FILENAME, prmCompany, instance);
        }

        #endregion

        /// <summary>
        /// Call after the open forms are added with AddToTable, because LoadListIntoSet only
        /// updates rows that already exist.
        /// </summary>
        public void InitialiseLayout()
        {
            List<LayoutDetails> li = SavedLayout.GetLayoutDetails();
            // Highest zIndex first, the same order Sort produces when it rebuilds the list.
            LayOutList = (from o in li orderby o.zIndex descending select o).ToList();
            LoadListIntoSet();
            SetSizeAndPosition();
            Initialised = true;
        }

        /// <summary>
        /// A name that is already present is ignored, so the first registration keeps its values.
        /// For example, a form at X=200 in an 800-pixel-wide client stores PosX 25.
        /// </summary>
        public void AddToTable(Form frm, string strName)
        {
            lock (UpdateLock)
            {
                DataRow[] drFind = FormOrder.Select("Name = '" + EscapeFilterValue(strName) + "'");
                if (drFind.Length == 0)
                {
                    Size current = CurrentMdiSize();
                    DataRow dr = FormOrder.NewRow();
                    dr["Form"] = frm;
                    dr["Name"] = strName;
                    dr["PosX"] = GetPercentage(frm.Location.X, current.Width);
                    dr["PosY"] = GetPercentage(frm.Location.Y, current.Height);
                    dr["Width"] = GetPercentage(frm.Width, current.Width);
                    dr["Height"] = GetPercentage(frm.Height, current.Height);
                    FormOrder.Rows.Add(dr);
                    FormOrder.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Refreshes the stored percentages only when exactly one row has this name; unknown names
        /// are ignored and zIndex is left unchanged.
        /// </summary>
        public void UpdateClientSize(Form frm, string strName)
        {
            lock (UpdateLock)
            {
                DataRow[] drFind = FormOrder.Select("Name = '" + EscapeFilterValue(strName) + "'");
                if (drFind.Length == 1)
                {
                    Size current = CurrentMdiSize();
                    DataRow dr = drFind[0];
                    dr["PosX"] = GetPercentage(frm.Location.X, current.Width);
                    dr["PosY"] = GetPercentage(frm.Location.Y, current.Height);
                    dr["Width"] = GetPercentage(frm.Width, current.Width);
                    dr["Height"] = GetPercentage(frm.Height, current.Height);
                    FormOrder.AcceptChanges();
                }
            }
        }
        
        /// <summary>
        /// An empty name is ignored, and only the first matching row is removed.
        /// </summary>
        public void RemoveFromTable(string strName)
        {
            if (strName.Length > 0)
            {
                DataRow[] drFind = FormOrder.Select("Name = '" + EscapeFilterValue(strName) + "'");
                if (drFind != null)
                {
                    if (drFind.Length > 0)
                    {
                        FormOrder.Rows.Remove(drFind[0]);
                        FormOrder.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// The tolerance for SortXandY is half the largest form height and half the largest width.
        /// For example, with forms 400 and 600 pixels wide, HalfWidth is 300.
        /// </summary>
        public void Sort(bool blActivate)
        {
            if (Initialised)
            {
                int HalfWidth = 0;
                int HalfHeight = 0;
                if (FormOrder.Rows.Count > 0)
                {
                    for (int i = 0; i < FormOrder.Rows.Count; i++)
                    {
                        Form fm = (Form)FormOrder.Rows[i]["Form"];
                        if (fm.Height / 2 > HalfHeight)
                        {
                            HalfHeight = fm.Height / 2;
                        }
                        if (fm.Width / 2 > HalfWidth)
                        {
                            HalfWidth = fm.Width / 2;
                        }
                    }
                    SortXandY(HalfHeight, HalfWidth);

                    mLayOutList = new List<LayoutDetails>();
                    string strTitle = string.Empty;
                    // Walks rows from last to first and sets zIndex to the row index, so the last
                    // row gets the highest zIndex and LayOutList comes out in descending zIndex
                    // order.
                    for (int i = FormOrder.Rows.Count - 1; i >= 0; i--)
                    {
                        Form fm = (Form)FormOrder.Rows[i]["Form"];
                        FormOrder.Rows[i]["zIndex"] = i;
                        if (blActivate && TileType != TileTypes.Custom)
                            fm.Activate();

                        // Uses the stored percentages, which only AddToTable, UpdateClientSize and
                        // LoadListIntoSet write; Sort itself does not read them back from the
                        // forms.
                        mLayOutList.Add(new LayoutDetails(GetName(i), GetWidth(i), GetHeight(i), GetPosX(i), GetPosY(i), i));
                    }
                }
            }
        }

        /// <summary>
        /// Sort(false) captures the final order into LayOutList without activating forms; after
        /// this, Sort does nothing until InitialiseLayout runs again.
        /// </summary>
        public void Close()
        {
            Sort(false);
            blInitialised = false;
        }

        /// <summary>
        /// Populate the DataTable sTable using components from the 
        /// local layout settings table
        /// </summary>
        public void LoadListIntoSet()
        {
            // Counts how many existing rows received saved values, for the Custom check below.
            int ValuesLoaded = 0;
            int OriginalRows = FormOrder.Rows.Count;

            if (LayOutList != null)
            {
                if (LayOutList.Count > 0)
                {
                    for (int i = 0; i < LayOutList.Count; i++)
                    {
                        LayoutDetails layout = LayOutList[i];
                        // The saved UnitID is matched as a string against the Name column.
                        DataRow[] drLayout = FormOrder.Select("Name = '" + EscapeFilterValue(Convert.ToString(layout.UnitID)) + "'");
                        if (drLayout.Length > 0)
                        {
                            ValuesLoaded += 1;
                            drLayout[0]["PosX"] = layout.PosX;
                            drLayout[0]["PosY"] = layout.PosY;
                            drLayout[0]["Width"] = layout.Width;
                            drLayout[0]["Height"] = layout.Height;
                            drLayout[0]["zIndex"] = layout.zIndex;
                        }
                    }

                    DataView aView = FormOrder.DefaultView;
                    aView.Sort = "zIndex desc";
                    // ToTable returns a new table in zIndex-descending order, which becomes
                    // FormOrder.
                    FormOrder = aView.ToTable();

                    // If the number of forms that got saved values differs from the number of open
                    // forms, a Custom layout is dropped to Vertically. For example, with 3 rows
                    // and 2 matches, Custom becomes Vertically.
                    if (ValuesLoaded != OriginalRows && TileType == TileTypes.Custom)
                    {
                        TileType = TileTypes.Vertically;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the rows but leaves LayOutList as it was.
        /// </summary>
        public void Clear()
        {
            FormOrder.Clear();
            Initialised = false;
        }

        /// <summary>
        /// Returns SavedLayout's result unchanged.
        /// </summary>
        public bool Save()
        {
            return SavedLayout.Save(LayOutList);
        }

        #region Accessing the table

        /// <summary>
        /// Turns percentages back into pixels using the current client size. For example, PosX 25
        /// in a 1000-pixel width gives Left 250.
        /// </summary>
        public void SetSizeAndPosition(bool activate = true)
        {
            Size current = CurrentMdiSize();
            for (int i = 0; i < FormOrder.Rows.Count; i++)
            {
                Form fm = GetForm(i);
                fm.Left = IntPercentageOf(GetPosX(i), current.Width);
                fm.Top = IntPercentageOf(GetPosY(i), current.Height);
                fm.Width = IntPercentageOf(GetWidth(i), current.Width);
                fm.Height = IntPercentageOf(GetHeight(i), current.Height);

                if (activate && TileType != TileTypes.Custom)
                    fm.Activate();
            }
        }
        #endregion

        #region Table

        /// <summary>
        /// Create Datatable and columns
        /// </summary>
        private void InitialiseTable()
        {
            FormOrder = new DataTable();
            // Form holds the live form reference; the decimal columns hold percentages.
            FormOrder.Columns.Add("Form", Type.GetType("System.Object"));
            FormOrder.Columns.Add("Name", Type.GetType("System.String"));
            FormOrder.Columns.Add("PosX", Type.GetType("System.Decimal"));
            FormOrder.Columns.Add("PosY", Type.GetType("System.Decimal"));
            FormOrder.Columns.Add("Width", Type.GetType("System.Decimal"));
            FormOrder.Columns.Add("Height", Type.GetType("System.Decimal"));
            FormOrder.Columns.Add("zIndex", Type.GetType("System.Int32"));
        }

        private static string EscapeFilterValue(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns portion as a percentage of whole; returns 0 when either value is 0
        /// so that no division by zero occurs
        /// </summary>
        /// <param name="portion"></param>
        /// <param name="whole"></param>
        /// <returns></returns>
        private decimal GetPercentage(int portion, int whole)
        {
            // A zero whole would divide by zero, so it returns 0; a zero portion gives 0 anyway.
            if (portion == 0 || whole == 0)
            {
                return 0;
            }
            else{
                // For example, 150 of 600 gives 25.
                return (((decimal)portion / (decimal)whole) * 100);
            }
        }
        #endregion

        #region Row Reference
        private Form GetForm(int i)
        {
            return (Form)FormOrder.Rows[i]["Form"];
        }
        private string GetName(int i)
        {
            return FormOrder.Rows[i]["Name"].ToString();
        }
        /// <summary>
        /// With getFromForm set, returns the form's X position in pixels rather than the stored
        /// percentage.
        /// </summary>
        private decimal GetPosX(int i, bool getFromForm = false)
        {
            if (getFromForm)
            {
                Form fm = (Form)FormOrder.Rows[i]["Form"];
                return fm.Location.X;
            }
            else
                return decimal.Parse(FormOrder.Rows[i]["PosX"].ToString());
        }
        private decimal GetPosY(int i, bool getFromForm = false)
        {
            if (getFromForm)
            {
                Form fm = (Form)FormOrder.Rows[i]["Form"];
                return fm.Location.Y;
            }
            else
                return decimal.Parse(FormOrder.Rows[i]["PosY"].ToString());
        }
        private decimal GetWidth(int i)
        {
            return decimal.Parse(FormOrder.Rows[i]["Width"].ToString());
        }
        private decimal GetHeight(int i)
        {
            return decimal.Parse(FormOrder.Rows[i]["Height"].ToString());
        }
        #endregion

        #region Sorting

        /// <summary>
        /// 根据表格内的各行之间的对比结果进行上下移动. 结果或取默认不移动
        /// </summary>
        /// <param name="HalfHeight"></param>
        /// <param name="HalfWidth"></param>
        private void SortXandY(int HalfHeight, int HalfWidth)
        {
            // Bubble sort: passes repeat until one pass makes no swap. Rows are ordered by X; when
            // two X values fall within HalfWidth, they are ordered by Y using HalfHeight. A
            // Compare result of -1 leaves the pair as it is.
            bool blDone;
            Size current = CurrentMdiSize();
            // Custom layouts sort on stored percentages; the other modes sort on where the forms
            // actually are.
            bool blUseLocations = !(TileType == TileTypes.Custom);

            do
            {
                blDone = false;
                for (int i = 0; i < FormOrder.Rows.Count - 1; i++)
                {
                    int intX1 = IntPercentageOf(GetPosX(i, blUseLocations), current.Width);
                    int intX2 = IntPercentageOf(GetPosX(i + 1, blUseLocations), current.Width);

                    switch(Compare(intX1, intX2, HalfWidth))
                    {
                        // Checking the position of the rows. 
                        case 0:
                            int intY1 = IntPercentageOf(GetPosY(i, blUseLocations), current.Height);
                            int intY2 = IntPercentageOf(GetPosY(i + 1, blUseLocations), current.Height);
                            int DidWeSwapY = Compare(intY1, intY2, HalfHeight);
                            if (DidWeSwapY == 1)
                            {
                                MoveRowUpOne(i);
                                blDone = true;
                            }
                            break;
                        case 1:
                            MoveRowUpOne(i);
                            blDone = true;
                            break;
                    }
                }
            } while (blDone);   
        }
        /// <summary>
        /// 移动,并且插入
        /// </summary>
        /// <param name="i"></param>
        private void MoveRowUpOne(int i)
        {
            // Swaps rows i and i+1. The values are copied into a new row and the original is
            // removed, so the old row i+1 moves down to index i. The copy is then inserted after
            // it.
            DataRow dr1 = FormOrder.Rows[i];
            DataRow dr2 = FormOrder.NewRow();
            dr2.ItemArray = dr1.ItemArray;
            FormOrder.Rows.Remove(dr1);
            FormOrder.Rows.InsertAt(dr2, i + 1);
            FormOrder.AcceptChanges();
        }
        /// <summary>
        /// 两者之间的大小比较. 如果差值 > Tolerance, 则对应行大
        /// </summary>
        /// <param name="intA"></param>
        /// <param name="intB"></param>
        /// <returns></returns>
        private int Compare(int intA, int intB, int Tolerance)
        {
            // Differences within the tolerance count as equal. For example, A=500, B=100 with
            // tolerance 300 gives 1, and with tolerance 400 gives 0.
            if (Math.Abs(intA - intB) <= Tolerance)
            {
                return 0;
            }

            if (intA > intB)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// The cast truncates toward zero. For example, 33.3 percent of 900 is 299.7, which becomes
        /// 299.
        /// </summary>
        private int IntPercentageOf(decimal percent, int whole)
        {
            return (int)((percent / 100) * whole);
        }

        #endregion
    }
}
