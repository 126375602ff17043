// Stand-in for CustomGridView.CustomDGV, a grid control from a library that did not come with the
// source. Its users (004 frmLinearRegression) use it only as a plain DataGridView.
using System.Windows.Forms;

namespace CustomGridView
{
    public class CustomDGV : DataGridView
    {
    }
}
