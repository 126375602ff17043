using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// The setup window: hosts the setup screens as MDI children, one on top of the other, with
    /// the page title and the left (back) and right (next) arrows below them.
    /// </summary>
    public class frmSubContainer : Form
    {
        public delegate void RightArrowMethodDel();

        /// <summary>
        /// Passed to ShowNextForm by a page that opens the next page of its series: the new page
        /// returns (UpMenuMethod) where the current one would, not to the current one.
        /// </summary>
        public readonly bool PASS_STORED_RETURN_INDEX = true;

        private readonly List<Form> Pages = new List<Form>();
        private readonly List<int> ReturnIndexes = new List<int>();
        private RightArrowMethodDel RightArrowMethod;
        private bool blClosing;

        private Panel pnlBottom;
        private Button btnLeft;
        private Button btnRight;
        private Label labTitle;

        public frmSubContainer()
        {
            IsMdiContainer = true;
            ClientSize = new Size(800, 600);
            StartPosition = FormStartPosition.CenterScreen;

            btnLeft = new Button { Text = "<", Dock = DockStyle.Left, Width = 60, Visible = false };
            btnRight = new Button { Text = ">", Dock = DockStyle.Right, Width = 60, Visible = false };
            labTitle = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 12F) };
            btnLeft.Click += (s, e) => CloseTopPage();
            btnRight.Click += (s, e) => RightArrowMethod?.Invoke();
            pnlBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            pnlBottom.Controls.Add(labTitle);
            pnlBottom.Controls.Add(btnLeft);
            pnlBottom.Controls.Add(btnRight);
            Controls.Add(pnlBottom);
        }

        public void SetPageTitle(string Title)
        {
            labTitle.Text = Title;
        }

        public void ResetPageTitle()
        {
            labTitle.Text = Text;
        }

        public void ShowRightArrow(bool Show, RightArrowMethodDel Method = null)
        {
            btnRight.Visible = Show;
            RightArrowMethod = Method;
        }

        public void ShowLeftArrow(bool Show)
        {
            btnLeft.Visible = Show;
        }

        /// <summary>
        /// Shows a page on top of the current one. UpMenuMethod on the new page comes back to the
        /// current page, or with PassStoredReturnIndex to where the current page would return.
        /// </summary>
        public void ShowNextForm(Form NextForm, bool PassStoredReturnIndex)
        {
            int Current = Pages.Count - 1;
            ReturnIndexes.Add(PassStoredReturnIndex && Current >= 0 ? ReturnIndexes[Current] : Current);
            Pages.Add(NextForm);
            if (Pages.Count == 1)
            {
                Text = NextForm.Text;
                ResetPageTitle();
            }
            NextForm.FormClosed += Page_FormClosed;
            NextForm.Show();
            NextForm.Activate();
        }

        /// <summary>
        /// Closes the top page and the pages above its return page; with none left, the window.
        /// </summary>
        public void UpMenuMethod()
        {
            int Target = ReturnIndexes[ReturnIndexes.Count - 1];
            for (int i = Pages.Count - 1; i > Target; i--)
            {
                Pages[i].Close();
            }
        }

        private void CloseTopPage()
        {
            Pages[Pages.Count - 1].Close();
        }

        private void Page_FormClosed(object sender, FormClosedEventArgs e)
        {
            int i = Pages.IndexOf((Form)sender);
            Pages.RemoveAt(i);
            ReturnIndexes.RemoveAt(i);
            if (blClosing) return;
            if (Pages.Count == 0)
            {
                Close();
            }
            else
            {
                Pages[Pages.Count - 1].Activate();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            blClosing = true;
            base.OnFormClosing(e);
        }
    }
}
