// Stand-in for the animations of the Steema TeeChart library (no package registry serves TeeChart)
// that 013's animation editors edit: they hold the settings; nothing plays.
using System;
using System.Collections.Generic;
using Steema.TeeChart.Animations.EasingFunctions;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Animations.EasingFunctions
{
	public abstract class EasingFunctionBase
	{
		public static List<EasingFunctionBase> EasingFunctionClasses = new List<EasingFunctionBase>();
	}

	// Its members are not named in 013's files.
	public enum EasingMode { }
}

namespace Steema.TeeChart.Animations
{
	// Their members are not named in 013's files.
	public enum TransformFade { }
	public enum TransformTranslate { }
	public enum TransformZoom { }

	public class Animation
	{
		public Chart Chart;
	}

	public class Expand : Animation
	{
		public int SizeBy;
	}

	public class ChartPartAnimation : Animation
	{
		public EasingFunctionBase EasingFunction;
		public EasingMode EasingMode;
		public TransformFade Fade;
		public TransformTranslate TranslateStyle;
		public TransformZoom ZoomStyle;
		public bool Clip;
		public int MaxZoom = 100, RotateMax, RotateMin;
		public Series Series;
		public Axis Axis;

		public event EventHandler<EventArgs> End;

		public void Play() { }
		public void Pause() { }
		public void Continue() { }
		public void Stop() { }
	}
}
