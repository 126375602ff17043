// Stand-in for the export base of the Steema TeeChart library (no package registry serves TeeChart):
// ImageExportFormat, which 013's JavascriptFormat derives from, with only the members it uses.
using System.IO;

namespace Steema.TeeChart.Export
{
	public abstract class ImageExportFormat
	{
		protected internal Chart chart;

		protected ImageExportFormat(Chart c)
		{
			chart = c;
		}

		public string FileExtension { get; set; }

		/// <summary>The size of the exported image, set by the caller.</summary>
		public int Width = 400, Height = 300;

		internal abstract string FilterFiles();

		public abstract void Save(Stream stream);
	}
}
