/*
 * Event data carrying the integer Bar value for a Gantt drag.
 */
using System;

namespace Steema.TeeChart.Tools
{
    public class GanttDragEventArgs : EventArgs
    {
        public int Bar;

        public GanttDragEventArgs(int bar)
        {
            Bar = bar;
        }
    }
}
