/*
 * Adds a GanttBarPart to the Bar value of the drag event data.
 */
namespace Steema.TeeChart.Tools
{
    public class GanttResizeEventArgs : GanttDragEventArgs
    {
        public GanttBarPart Part;

        public GanttResizeEventArgs(int bar, GanttBarPart part) : 
            base(bar)
        {
            Part = part;
        }
    }
}
