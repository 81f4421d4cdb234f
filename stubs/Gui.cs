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
		// Pixels a bar's slot takes; bar 0 stands at the left edge.
		private readonly float barWidth;

		public ChartControl(float barWidth)
		{
			this.barWidth = barWidth;
		}

		/// <summary>
		/// The x of the middle of the bar's slot.
		/// </summary>
		public float GetXByBarIndex(ChartBars chartBars, int barIndex)
		{
			return (barIndex + 0.5f) * barWidth;
		}
	}

	public class ChartScale
	{
		private readonly double minValue;
		private readonly double maxValue;
		private readonly float height;

		public ChartScale(double minValue, double maxValue, float height)
		{
			this.minValue = minValue;
			this.maxValue = maxValue;
			this.height = height;
		}

		/// <summary>
		/// maxValue stands at the top (y 0) and minValue at the bottom (y height).
		/// </summary>
		public float GetYByValue(double value)
		{
			return (float)((maxValue - value) / (maxValue - minValue) * height);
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
