using System;
using System.Collections.Generic;

namespace DraroRio
{
    public class MDIChildLayout
    {
        private System.Data.DataTable FormOrder;
        public string LayOutList {get;set;}

        public MDIChildLayout()
        {
            LayOutList = string.Empty; //reset layout variable
            InitialiseTable();//initilise a datatable that will hold the form order
        }
        #region Data Table Functions

        private void InitialiseTable()
        {
            FormOrder = new System.Data.DataTable();
            FormOrder.Columns.Add("Form", System.Type.GetType("System.Object"));
            FormOrder.Columns.Add("Name", System.Type.GetType("System.String"));
            FormOrder.Columns.Add("Xpos", System.Type.GetType("System.Int32"));
            FormOrder.Columns.Add("YPos", System.Type.GetType("System.Int32"));
        }

        //escape a value so it can be used inside a quoted filter expression
        private static string EscapeFilterValue(string value)
        {
            if (value == null)
                return string.Empty;
            return value.Replace("'", "''");
        }

        public void AddToTable(object obj, string strName, int intX, int intY)
        {
            // Names act as keys: a second add with an existing name is ignored and keeps the first
            // form and position.
            System.Data.DataRow[] drr = FormOrder.Select("Name = '" + EscapeFilterValue(strName) + "'");
            if (drr.Length == 0)
            {
                System.Data.DataRow dr = FormOrder.NewRow();
                dr["Form"] = obj;  //add the form to the table object reference
                dr["Name"] = strName; //add the form name 
                dr["Xpos"] = intX;
                dr["Ypos"] = intY;
                FormOrder.Rows.Add(dr);
                FormOrder.AcceptChanges();
            }
        }
        public void RemoveFromTable(string strName)
        {
            // An empty name does nothing; a null name throws.
            if (strName.Length > 0)
            {
                System.Data.DataRow[] drr = FormOrder.Select("Name = '" + EscapeFilterValue(strName) + "'");
                if (drr != null && drr.Length > 0)
                {
                    // Only the first match is removed; AddToTable never adds duplicates, so there
                    // is at most one.
                    FormOrder.Rows.Remove(drr[0]);
                    FormOrder.AcceptChanges();
                }
            }
        }

        #endregion

        #region Sorting
        //sort the forms
        public void Sort()
        {

            int intHalfWidth = 0, intHalfHeight = 0;
            if (FormOrder.Rows.Count > 0)
            {
                //Loop around for each form and set the Xposition
                for (int i = 0; i < FormOrder.Rows.Count; i++)
                {
                    // Every Form cell is cast to Form here, so AddToTable must only be given Form
                    // objects or Sort throws.
                    System.Windows.Forms.Form mdi = ((System.Windows.Forms.Form)FormOrder.Rows[i]["Form"]);

                    // The tolerances are half the largest form's height and width, so forms that
                    // overlap by more than half a form share a line.
                    if (mdi.Height / 2 > intHalfHeight)
                        intHalfHeight = mdi.Height / 2;
                    if (mdi.Width / 2 > intHalfWidth)
                        intHalfWidth = mdi.Width / 2;
                    FormOrder.Rows[i]["Xpos"] = mdi.Location.X;
                    FormOrder.Rows[i]["Ypos"] = mdi.Location.Y;
                }
                //sort the forms by x and y for each of the forms
                SortXandY(intHalfHeight, intHalfWidth);

                //update the layout string so it can be saved to the settings 
                //bring each form to the front in order
                LayOutList = string.Empty;
                string strSep = string.Empty;
                // Walk the rows backwards so the first row is activated last and ends up in front;
                // the saved list therefore starts with the last row.
                for (int i = FormOrder.Rows.Count-1; i >= 0; i--)
                {
                    System.Windows.Forms.Form mdi = ((System.Windows.Forms.Form)FormOrder.Rows[i]["Form"]);
                    string strName = FormOrder.Rows[i]["Name"].ToString();
                    mdi.Activate();
                    LayOutList = LayOutList + strSep + strName;
                    // Names are joined with ':', so a form name containing ':' would split into
                    // two entries when read back.
                    strSep = ":";
                }
            }
        }

        public void SetControlZOrder(System.Windows.Forms.Control ctrl, int z)
        {
            // ctrl must have a parent, otherwise this throws.
            ctrl.Parent.Controls.SetChildIndex(ctrl, z); //set the index in its parent
        }

        public int GetControlZOrder(System.Windows.Forms.Control ctrl)
        {
            return ctrl.Parent.Controls.GetChildIndex(ctrl); //get the control's index in its parent
        }

        /// <summary>
        /// Bubble-sort the rows in place until a full pass makes no swap, keeping the order stable
        /// under the tolerance.
        /// </summary>
        private void SortXandY(int HalfHeight, int HalfWidth)
        {
            bool swap;
            //cycle through the forms until we get no swap back
            do
            {
                swap = false;
                //the last form has no left/right
                for (int i = 0; i < FormOrder.Rows.Count - 1; i++)
                {
                    // Rows stay ordered left to right; X values within HalfWidth of each other
                    // count as one column, so Y decides the order there.
                    int c = Compare((int)FormOrder.Rows[i]["Xpos"], (int)FormOrder.Rows[i + 1]["Xpos"], HalfWidth);
                    switch (c)
                    {
                        case 0: //same line - return if our x is less than tolerance
                            int c2 = Compare((int)FormOrder.Rows[i]["Ypos"], (int)FormOrder.Rows[i + 1]["Ypos"], HalfHeight);
                            if (c2 == 1)
                            {
                                MoveRowUpOne(i);
                                swap = true;
                            }
                            break; //else - do nothing
                        case 1://the next row is higher
                            MoveRowUpOne(i);
                            swap = true;
                            break;
                    }
                }
            } while (swap);
        }

        private void MoveRowUpOne(int i)
        { //move the row i up to i+1
            System.Data.DataRow drOne = FormOrder.Rows[i];
            // A removed DataRow cannot be reinserted, so its values are copied into a new row
            // before removing the old one.
            System.Data.DataRow dr = FormOrder.NewRow();
            dr.ItemArray = drOne.ItemArray;
            FormOrder.Rows.Remove(drOne);
            FormOrder.Rows.InsertAt(dr, i + 1);
            FormOrder.AcceptChanges();
        }
        //use a pixel tolerance to see if we are on the same line
        private int Compare(int intA, int intB, int Tolerance)
        { //return 0 for same, -1 for i is higher or 1 if j is higher
            // Values within the tolerance compare equal, e.g. 100 and 180 with tolerance 150 give
            // 0, while 100 and 300 give -1.
            if (Math.Abs(intA - intB) <= Tolerance)
            {
                return 0;
            }
            else
            {
                if (intA > intB)
                    return 1;
                else
                    return -1;
            }
        }

        #endregion
        #region Initialisation
        public void InitialiseLayout(string strSettings)
        {
            LayOutList = strSettings;
            // An empty settings string leaves the stacking as it is; strSettings must not be null.
            if (strSettings.Length > 0)
            {
                System.Data.DataRow[] drr;
                //set the layout from bottom to top to bring the first in the right line to the front (the Z order)
                string[] strForms = strSettings.Split(new char[] { ':' });
                // Forms are activated in list order, so the last name in the saved string ends up
                // in front; names without a row are skipped.
                for (int i = 0; i < strForms.Length; i++)
                {
                    drr = FormOrder.Select("Name = '" + EscapeFilterValue(strForms[i]) + "'");
                    if (drr != null && drr.Length > 0)
                    {
                        System.Windows.Forms.Form mdi = ((System.Windows.Forms.Form)drr[0]["Form"]);
                        mdi.Activate();
                    }
                }
            }
        }
        public void Clear()
        {
            FormOrder.Clear();
        }
        #endregion
    }
}
