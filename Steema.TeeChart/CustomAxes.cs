using System;
using System.Collections;

using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
	/// <summary>
	///  List of all Custom Axes installed in the chart.
	/// </summary>
	/// <remarks>Custom Axes are visible axes not assigned to any specific Chart
	/// series and synchronized behind the scenes.
	/// <br>To synchronize the Custom axis to a specific chart series, use the <a href="Steema.TeeChart.Styles.Series.CustomVertAxis.htm">Series.CustomVertAxis</a> or
	/// Series.CustomHorizAxis properties.
	/// <br>By default, a newly inserted custom axis will be visible, located on the left 
	/// side of the chart.
	/// <br>At design time, the custom axis editor allows you to select the position 
	/// and style.
	/// </remarks>
	/// 
	public sealed class CustomAxes : System.Collections.CollectionBase
	{
		/// <summary>
		/// Reference to the Chart that owns this CustomAxes collection.
		/// </summary>
		internal Chart Chart; 

		/// <summary>
		/// Creates a new Axis and inserts it into the custom axis list.
		/// </summary>
		/// <returns>The new axis instance created</returns>
		public Axis New()
		{
			// The new axis is routed through Add, so it gets the same duplicate check and chart
			// assignment as any other axis.
			return Add(new Axis(Chart));
		}

		/// <summary>
		/// Inserts an Axis into the custom axis list.
		/// </summary>
		/// <param name="axis">The axis to insert</param>
		/// <returns>The newly inserted axis instance</returns>
		public Axis Add(Axis axis)
		{
			// An axis already in the list is not added again, so adding the same instance twice
			// leaves a single entry.
			if (List.IndexOf(axis)==-1) List.Add(axis);

			// The chart is assigned even when the axis was already present. For a new entry,
			// OnInsertComplete has already done the same.
			axis.Chart=Chart;
			return axis;
		}

		/// <summary>
		///  gets or sets an axis reference given an index number.
		/// </summary>
		public Axis this[int index]
		{
			get{ return(Axis)List[index]; }
			set{ List[index]=value; }
		}

		/// <summary>
		///  Returns the index to the specified Axis.
		/// </summary>
		/// <param name="a">the Axis instance</param>
		/// <returns>the numeric index of the Axis, or -1 if the axis has not been inserted in the list.</returns>
		public int IndexOf(Axis a)
		{
			return List.IndexOf(a);
		}

		/// <summary>
		///  Removes an Axis instance from the list.
		/// </summary>
		/// <remarks>
		/// The Axis object <i>a</i> will not be destroyed.
		/// </remarks>
		/// <param name="a">the Axis instance</param>
		public void Remove(Axis a)
		{
			int p=IndexOf(a);
			// An axis that is not in the list is ignored.
			if (p!=-1) RemoveAt(p);
		}

		/// <summary>
		/// Removes all Axes from the list and frees all memory using Dispose method.
		/// </summary>
		/// <param name="dispose">It will also call the Dispose method on any included Axes</param>
		public void Clear(bool dispose)
		{
			while (Count>0)
			{
				// Each axis is removed from the list before OnDisposing runs, so it is no longer
				// listed when notified. With dispose false the instances stay usable.
				Axis ax=this[0];
				RemoveAt(0);
				ax.OnDisposing();
				if (dispose) ax.Dispose();
			}

			base.Clear();
		}

		/// <summary>
		/// Removes all Axes from the list and frees all memory using Dispose method.
		/// </summary>
		public new void Clear()
		{
			// The parameterless Clear always disposes. Use RemoveAll or Clear(false) to keep the
			// instances.
			Clear(true); 
		}

		/// <summary>
		/// Removes all Axes from the list without destroying their instances.
		/// </summary>
		public void RemoveAll()
		{
			while (Count>0) RemoveAt(0);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			((Axis)value).Chart=Chart;
		}
	}
}
