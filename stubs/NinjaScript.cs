// Stand-in for the NinjaTrader 8 platform's NinjaScript API: the indicator base, its states and
// the host's side of them, written from this project's calls. It is not the platform, and its
// licence server always refuses.
#region Using declarations
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
#endregion

namespace NinjaTrader.NinjaScript
{
	public enum State { SetDefaults, Configure, DataLoaded, Historical, Realtime, Terminated }
	public enum Calculate { OnBarClose, OnEachTick, OnPriceChange }

	/// <summary>
	/// Marks a property as part of the script's identity.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute
	{
	}

	/// <summary>
	/// Trading hours are chosen by template name, so they are edited as text.
	/// </summary>
	public class TradingHoursDataConverter : StringConverter
	{
	}

	/// <summary>
	/// One field of the script's bars, read by bars ago: [0] is the bar at CurrentBar.
	/// </summary>
	public class PriceSeries<T>
	{
		private readonly Indicator owner;
		private readonly Func<Bar, T> field;

		public PriceSeries(Indicator owner, Func<Bar, T> field)
		{
			this.owner = owner;
			this.field = field;
		}

		public T this[int barsAgo]
		{
			get { return field(owner.Bars[owner.CurrentBar - barsAgo]); }
		}
	}

	public class Indicator
	{
		public Indicator()
		{
			Time = new PriceSeries<DateTime>(this, bar => bar.Time);
			High = new PriceSeries<double>(this, bar => bar.High);
			Low = new PriceSeries<double>(this, bar => bar.Low);
			Close = new PriceSeries<double>(this, bar => bar.Close);
			Volume = new PriceSeries<double>(this, bar => bar.Volume);
		}

		public State State { get; private set; }
		public Calculate Calculate { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public bool IsOverlay { get; set; }
		public int ZOrder { get; private set; }

		public Bars Bars { get; set; }
		public Instrument Instrument { get; set; }
		public double TickSize { get { return Instrument.MasterInstrument.TickSize; } }
		public int CurrentBar { get; private set; }
		public bool IsFirstTickOfBar { get; private set; }
		public PriceSeries<DateTime> Time { get; private set; }
		public PriceSeries<double> High { get; private set; }
		public PriceSeries<double> Low { get; private set; }
		public PriceSeries<double> Close { get; private set; }
		public PriceSeries<double> Volume { get; private set; }

		public ChartControl ChartControl { get; set; }
		public ChartBars ChartBars { get; set; }
		public SharpDX.Direct2D1.RenderTarget RenderTarget { get; set; }

		/// <summary>
		/// The licence server's refusal, naming vendor and product; null while nothing was refused.
		/// </summary>
		public string VendorNotice { get; private set; }

		/// <summary>
		/// Texts drawn with Draw.TextFixed, by tag, for the host to show.
		/// </summary>
		public Dictionary<string, string> FixedTexts { get; } = new Dictionary<string, string>();

		/// <summary>
		/// Stands in for the platform's licence server and always refuses: it records the notice,
		/// grants nothing and never runs onGranted.
		/// </summary>
		protected void VendorLicense(string vendor, string product, string url, string email, Action onGranted)
		{
			VendorNotice = $"{product} by {vendor} is not licensed on this machine. See {url} or write to {email}.";
		}

		protected void SetZOrder(int zOrder)
		{
			ZOrder = zOrder;
		}

		protected virtual void OnStateChange()
		{
		}

		protected virtual void OnBarUpdate()
		{
		}

		protected virtual void OnRender(ChartControl chartControl, ChartScale chartScale)
		{
		}

		public virtual void OnRenderTargetChanged()
		{
		}

		// The host's side: it moves the script through its states, hands it each bar and renders it.
		public void SetState(State state)
		{
			State = state;
			OnStateChange();
		}

		public void Update(int barIndex, bool isFirstTickOfBar)
		{
			CurrentBar = barIndex;
			IsFirstTickOfBar = isFirstTickOfBar;
			OnBarUpdate();
		}

		public void Render(ChartControl chartControl, ChartScale chartScale)
		{
			OnRender(chartControl, chartScale);
		}
	}
}

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public static class Draw
	{
		/// <summary>
		/// Keeps the text under its tag on the owner; a later text with the same tag replaces it.
		/// </summary>
		public static void TextFixed(Indicator owner, string tag, string text, TextPosition textPosition)
		{
			owner.FixedTexts[tag] = text;
		}
	}
}

namespace NinjaTrader.NinjaScript.PerformanceMetrics
{
	public class PerformanceMetricBase
	{
	}
}
