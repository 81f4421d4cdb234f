// Stand-in for the NinjaTrader 8 platform's chart and font API: where a bar and a price stand on
// the chart's bitmap, written from this project's calls. It is not the platform.
namespace NinjaTrader.Gui.Chart
{
	public class ChartBars
	{
		/// <summary>
		/// The last bar shown.
		/// </summary>
		public int ToIndex { get; set; }
	}

	public class ChartControl
	{
		public ChartControl(float barWidth)
		{
			BarWidth = barWidth;
		}

		/// <summary>
		/// Pixels a bar's slot takes; bar 0 stands at the left edge.
		/// </summary>
		public float BarWidth { get; private set; }

		/// <summary>
		/// The x of the middle of the bar's slot.
		/// </summary>
		public float GetXByBarIndex(ChartBars chartBars, int barIndex)
		{
			return (barIndex + 0.5f) * BarWidth;
		}
	}

	public class ChartScale
	{
		public ChartScale(double minValue, double maxValue, float height)
		{
			MinValue = minValue;
			MaxValue = maxValue;
			Height = height;
		}

		public double MinValue { get; private set; }
		public double MaxValue { get; private set; }
		public float Height { get; private set; }

		/// <summary>
		/// MaxValue stands at the top (y 0) and MinValue at the bottom (y Height).
		/// </summary>
		public float GetYByValue(double value)
		{
			return (float)((MaxValue - value) / (MaxValue - MinValue) * Height);
		}
	}
}

namespace NinjaTrader.Gui.Tools
{
	public class SimpleFont
	{
		public SimpleFont(string family, double size)
		{
			Family = family;
			Size = size;
		}

		public string Family { get; set; }
		public double Size { get; set; }
		public bool Bold { get; set; }
		public bool Italic { get; set; }
	}
}
