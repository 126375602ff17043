using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace DraroRio
{
    public class FormResize
    {
        private class HeightWidth
        {
            public double AdjustedWidth; //Current Width
            public double AdjustedHeight; //Current Height
            public double OriginalWidth;
            public double OriginalHeight;

            public HeightWidth()
            {
                this.AdjustedWidth = 0;
                this.AdjustedHeight = 0;
                this.OriginalWidth = 0;
                this.OriginalHeight = 0;

            }
            public HeightWidth(double dblWidth, double dblHeight)
            {
                this.AdjustedWidth = dblWidth;
                this.AdjustedHeight = dblHeight;
                this.OriginalWidth = dblWidth;
                this.OriginalHeight = dblHeight;

            }

        }
        private HeightWidth Border;

        public FormResize(Form frm)
        {
            // Both original and adjusted sizes start at the form size, so the first resize ratio
            // is 1.
            Border = new HeightWidth(frm.Width,frm.Height);
            AddTags(frm); //Add a tag to every control.
        }

        private void AddTags(Control Container)
        {
            TagObject Tag;
            foreach (Control Ctrl in Container.Controls)
            {
                Tag = new TagObject();
                Tag.Name = Ctrl.Name;
                Tag.Left = Ctrl.Left;
                Tag.Top = Ctrl.Top;
                Tag.Height = Ctrl.Height;
                Tag.Width = Ctrl.Width;
                Tag.FontSize = Ctrl.Font.Size;
                // Read before the tag is overwritten, since a "Fixed" marker set in the designer
                // lives in the old Tag.
                Tag.VariableSize = VariableSize(Ctrl);
                Ctrl.Tag = Tag;
                if (IsContainer(Ctrl))
                {
                    AddTags(Ctrl); //Nothing fancy, it's just a matter of tagging every contol and every control on every control.
                }
            }

        }

        private bool VariableSize(Control ctrl)
        {
            // A control with no tag counts as variable size.
            if (ctrl.Tag != null)
            {
                string tag = ctrl.Tag.ToString();
                if (tag.Contains("Fixed"))
                {
                    return false;
                }
            }
            return true;
        }

        public void Resize(Control Container)
        {
            Type Founded = Container.GetType();
            // Only a direct Form or ThreadSafeForm subclass refreshes the border; nested
            // containers reuse the ratios set on the form's call.
            if ((Founded.BaseType == typeof(Form)) || (Founded.BaseType == typeof(ThreadSafeForm))) 
            //If the Base Class of the Control is Form then we define our Border as the size of the Container on Entry - This is a Form.
            {
                Border.AdjustedWidth = Container.Width;
                Border.AdjustedHeight = Container.Height; //Any and every Change in Container size will trigger a change.
            }
            // A minimised or zero-sized form would give zero ratios and collapse every control, so
            // nothing is changed.
            if ((Border.AdjustedWidth <= 0) || (Border.AdjustedHeight <= 0))
            {
                return;
            }

            // Ratios against the size recorded at construction; a form shrunk from 800 to 600 wide
            // gives 0.75.
            double Weight = Border.AdjustedWidth / Border.OriginalWidth;
            double Height = Border.AdjustedHeight / Border.OriginalHeight;
            
            // The smaller ratio is used for fonts so text scales with the tighter dimension; width
            // 0.75 and height 0.9 give 0.75.
            double FontSizeMultiplier = (Weight > Height) ? Height : Weight;
            //Font Size Adjustment will be multiplied by the lowest change in size either Height or Width.

            foreach (Control Ctrl in Container.Controls)
            {
                // Every child is expected to carry a TagObject from AddTags; controls added later
                // have no such tag and the cast fails.
                TagObject Tag = (TagObject)Ctrl.Tag;
                
                // Containers are scaled from the inside out, before their own size changes below.
                if (IsContainer(Ctrl) & Tag.VariableSize) //Check to see if this control is a container and does it have a variable size?
                {
                   Resize(Ctrl); //If so recursively call this routine till every control has been changed size and position.
                }
                
                // The name check skips a control whose tag no longer matches its own name.
                if (Tag.VariableSize && Ctrl.Name == Tag.Name)
                 // Important to set new sizes before resizing Font Sizes. Otherwise the Overall Size of the text making up the control will be too big to fit.
                 // FontSize will also have to scale down to highers degree with ever increasing change of the Border Width - underneath.
                {
                    if (Ctrl.Width > 0 && Ctrl.Height > 0)
                    {
                        Ctrl.SuspendLayout();
                        Ctrl.Width = ValidValue(Tag.Width, Weight); //Set New Width Size
                        Ctrl.Height = ValidValue(Tag.Height, Height); //Set New Height Size
                        Ctrl.Left = ValidValue(Tag.Left, Weight); //Set New Left Position
                        Ctrl.Top = ValidValue(Tag.Top, Height); //Set New Top Position
                
                /* Finding the lowest Weight or Height change we then adust the new size of the text by including this FontSizeMultiplier.
                 * All sizes of the original text (tagged for each control) wil be scaled up/down relative to this lowest multtiplier previously found.
                 * This Algorithm is all recursive - it alters each control according to new Border sizes as the mouse drags the corner/edge of the 
                 * Form - thus all controls are re-positioned and font sizes changed on-the-fly.
                 */

                        if (Tag.FontSize >= (Ctrl.Font.Size * FontSizeMultiplier))
                        {
                            // Fonts are rebuilt from the tagged size each time, so repeated
                            // resizes do not compound; the container's family replaces the
                            // control's own.
                            Ctrl.Font = new System.Drawing.Font(Container.Font.FontFamily, (float)(Tag.FontSize * FontSizeMultiplier));
                        }
                        if (Ctrl.Width > 0 && Ctrl.Height > 0)
                        {
                            Ctrl.ResumeLayout();
                        }
                    }
                }     
            }
            
        }
        private int ValidValue(double Org, double Mult)
        {
            int value = (int)(Org * Mult);
            // Only a smaller positive result is used, so a control never grows past its tagged
            // size or drops to zero; with Org 200 and Mult 0.5 this gives 100, with Mult 1.5 it
            // stays 200.
            if (value > 0 && value < Org)
            {
                return value;
            }

            return (int)Org;

        }

        private bool IsContainer(Control ctrl)
        {
            {
                Type Founded = ctrl.GetType();
                if ((Founded == typeof(TabControl)) ||
                    (Founded == typeof(GroupBox)) ||
                    (Founded == typeof(Panel)) ||
                    (Founded == typeof(FlowLayoutPanel)) ||
                    (Founded == typeof(TableLayoutPanel)) ||
                    (Founded == typeof(custTblLayout)) ||
                    (Founded == typeof(CustomTabControl)) ||
                    (Founded == typeof(SplitContainer)) ||
                    (Founded == typeof(TabPage)) ||
                    (Founded == typeof(CustomControls.custSensorDisplay)) ||
                    (ctrl.Name == ""))
                {

                    return true;
                }
                return false;
            }
        }
    }
}
