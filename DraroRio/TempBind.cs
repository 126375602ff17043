using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// Radio button groups map to a byte through each button's TabIndex, so tab order doubles as
    /// the stored value.
    /// </summary>
    public static class TempBind
    {
        /// <summary>
        /// Fill a group box with a bunch of radio buttons, with specified tab index value checked.
        /// </summary>
        /// <param name="grpBox">Control (type groupBox): the radio button holder.</param>
        /// <param name="bytValue">byte: integer value to check.</param>
        public static void SetRadioGroup(GroupBox grpBox, byte bytValue)
        {
            foreach (Control item in grpBox.Controls)
            {
                if (item is RadioButton)
                {
                    RadioButton rbtn = (RadioButton)item;
                    // Every button is set explicitly, so a value matching no TabIndex leaves all
                    // unchecked.
                    rbtn.Checked = (rbtn.TabIndex == bytValue);

                }
            }
        }

        /// <summary>
        /// Retrieve the value of the selected radio button within a group box.
        /// </summary>
        /// <param name="grpBox">Group box containing radiobuttons.</param>
        /// <returns>TabIndex value of checked radio button.</returns>
        public static byte GetRadioGroup(GroupBox grpBox)
        {
            foreach (Control item in grpBox.Controls)
            {
                if (item is RadioButton)
                {
                    RadioButton rbtn = (RadioButton)item;
                    // The first checked button found is returned; a TabIndex above 255 wraps in
                    // the byte cast.
                    if (rbtn.Checked) return (byte)(rbtn.TabIndex);

                }
            }
            // Zero is also returned when nothing is checked, so it cannot be told apart from a
            // button whose TabIndex is 0.
            return 0;
        }

        /// <summary>
        /// Clears all the checked buttons within a group box.
        /// </summary>
        /// <param name="grpBox">Group box containing radiobuttons/</param>
        public static void ClearRadioGroup(GroupBox grpBox)
        {
            foreach (Control item in grpBox.Controls)
            {
                if (item is RadioButton)
                {
                    RadioButton rbtn = (RadioButton)item;
                    if (rbtn.Checked) rbtn.Checked = false;

                }
            }
        }
    }
}
