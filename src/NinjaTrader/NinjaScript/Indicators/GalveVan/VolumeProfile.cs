/*
 * Declares data types with no behavior: two option enums and two property-only classes for
 * indicators, an empty performance-metric subclass, and two drawing-tool enums.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Windows;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using SharpDX;
using SharpDX.DirectWrite;
using SharpDX.Direct2D1;
#endregion

namespace NinjaTrader.NinjaScript.Indicators.GalveVan
{
	public enum ProfileDisplaySideOption { Left, Right }
	public enum SimpleLineStyle { Solid, Dash, DashDot }

	/// <summary>
	/// Each property is an unchecked auto-property, so nothing keeps EndBarIndex at or after
	/// StartBarIndex, and Type is a free string that may be null.
	/// </summary>
	public class NakedLevel
	{
		public double Price { get; set; }
		public int StartBarIndex { get; set; }
		public int EndBarIndex { get; set; }
		public DateTime StartTime { get; set; }
		public string Type { get; set; }
	}

	public class VpocChange
	{
		public int BarIndex { get; set; }
		public double Price { get; set; }
	}
}

namespace NinjaTrader.NinjaScript.PerformanceMetrics
{
	public class PerformanceMetric : PerformanceMetricBase
	{
	}
}

namespace NinjaTrader.NinjaScript.DrawingTools
{
	internal enum RegionHighlightMode { Time, Price }

	/// <summary>
	/// The converter is named by a string, so it is resolved at run time, and a wrong name is not
	/// caught when compiling.
	/// </summary>
	[TypeConverter("NinjaTrader.Custom.ResourceEnumConverter")]
	public enum TextPosition
	{
		BottomLeft,
		BottomRight,
		Center,
		TopLeft,
		TopRight
	}
}
