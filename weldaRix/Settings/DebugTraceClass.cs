/*
 * Buffers trace text and forwards it to CommsCommonSettings.CollectCommsTrace when enabled.
 * Enabled swaps both delegates between real and no-op methods, so when disabled Add and Display do
 * nothing.
 */
using System.Text;

namespace weldaRix.Settings
{
	public class DebugTraceClass
	{
		private StringBuilder sb;
		private delegate void TraceDel(string strTxRx, int intColour = 3);
		private delegate void AddDel(string text);
		private TraceDel Trace;
		private AddDel AddText;
		public DebugTraceClass()
		{
			sb = new StringBuilder();
			Trace = new TraceDel(CollectCommsTraceDummy);
			AddText = new AddDel(AddTextDummy);
		}
		public bool Enabled
		{
			// Delegate equality compares target and method, so this is true only while the real
			// trace method on this instance is installed.
			get { return Trace == new TraceDel(CollectCommsTraceReal); }
			set
			{
				if (value)
				{
					Trace = new TraceDel(CollectCommsTraceReal);
					AddText = new AddDel(AddTextReal);
				}
				else
				{
					Trace = new TraceDel(CollectCommsTraceDummy);
					AddText = new AddDel(AddTextDummy);
				}
			}
		}
		public void Add(string text)
		{ AddText(text); }
		public void Clear()
		{
			sb.Clear();
		}
		public void Display(string text = "")
		{
			// Colour 7 is always used, and any text queued by Add is sent together with this text
			// as one line.
			Trace(text, 7);
		}
		private void CollectCommsTraceDummy(string strTxRx, int intColour = 3)
		{
			// When disabled
		}
		private void CollectCommsTraceReal(string strTxRx, int intColour = 3)
		{
			// Actual tracing display
			sb.AppendLine(strTxRx);
			CommsCommonSettings.CollectCommsTrace(sb.ToString(), intColour);
			// Clearing after each send means each call passes on only the text added since the
			// last flush.
			sb.Clear();
		}
		private void AddTextDummy(string text)
		{
		}
		public void AddTextReal(string text)
		{
			sb.Append(text);
		}
	}
}
