namespace Steema.TeeChart.Styles
{
	/// <summary>
	/// The Series class: like CustomPolar, but disables 3D
	/// and uses smaller circle labels and pointers in the gallery.
	/// </summary>
	public class Custom2DPolar : CustomPolar
	{
        #region Public Constructors
		public Custom2DPolar() : this(null)
		{
		}

		public Custom2DPolar(Chart c) : base(c)
		{
		}
        #endregion

        #region Public Methods
		public override void GalleryChanged3D(bool Is3D)
		{
			// Runs after the base call so that 3D stays off whatever the base sets.
			base.GalleryChanged3D(Is3D);
			chart.Aspect.View3D=false;
		}

		public override void PrepareForGallery(bool IsEnabled)
		{
			// Gallery sizes are set after the base call so they replace its values.
			base.PrepareForGallery(IsEnabled);

			CircleLabelsFont.Size=6;
			Pointer.HorizSize=2;
			Pointer.VertSize=2;
		}
		#endregion
	}
}
