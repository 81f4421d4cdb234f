// The start: does the chart host's part for one chart, which these machines lack. It creates the
// indicator, and only once its licence check has passed, feeds it bars and ticks and renders it to
// a PNG file.
#region Using declarations
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators.GalveVan;
using SharpDX.Direct2D1;
using SharpDX.WIC;
#endregion

public static class Program
{
	private const string Usage = "Usage: Example <bars.txt> <chart.png> [ticks.txt] [Name=Value ...]";
	private const float BarWidth = 4f;
	private const float ChartHeight = 600f;
	// Room right of the last bar for the current session's price labels.
	private const float LabelRoom = 200f;

	public static int Main(string[] args)
	{
		var indicator = new CSVolumeProfileSession();
		if (indicator.VendorNotice != null)
		{
			Console.Error.WriteLine(indicator.VendorNotice);
			return 1;
		}
		return Run(indicator, args);
	}

	/// <summary>
	/// Does the host's part for one chart, in the platform's order. Main calls it only once the
	/// licence check has passed. Returns the exit code: 2 for a wrong argument.
	/// </summary>
	public static int Run(CSVolumeProfileSession indicator, string[] args)
	{
		indicator.SetState(State.SetDefaults);

		var bars = new Bars();
		List<Bar> ticks = null;
		TimeSpan period = TimeSpan.Zero;
		try
		{
			if (args.Length < 2)
				throw new ArgumentException("Bars and a chart file are required.");
			bars.AddRange(Read(args[0], fields => new Bar { Open = fields[0], High = fields[1], Low = fields[2], Close = fields[3], Volume = fields[4] }));
			if (bars.Count == 0)
				throw new FormatException("The bars file holds no bar.");
			int next = 2;
			if (args.Length > next && !args[next].Contains("="))
			{
				// A tick is kept as a bar of its price and volume.
				ticks = Read(args[next++], fields => new Bar { Close = fields[0], Volume = fields[1] });
				period = bars[bars.Count - 1].Time - bars[bars.Count - 2].Time;
				if (period <= TimeSpan.Zero)
					throw new FormatException("The bars are not in time order.");
			}

			indicator.Bars = bars;
			indicator.Instrument = new Instrument
			{
				MasterInstrument = new MasterInstrument { TickSize = 0.25, TradingHours = TradingHours.Get("CME US Index Futures ETH") }
			};
			for (; next < args.Length; next++)
				Apply(indicator, args[next]);
		}
		catch (Exception)
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}

		indicator.SetState(State.Configure);
		indicator.SetState(State.DataLoaded);
		indicator.SetState(State.Historical);
		for (int i = 0; i < bars.Count; i++)
			indicator.Update(i, true);

		if (ticks != null)
		{
			indicator.SetState(State.Realtime);
			foreach (Bar tick in ticks)
			{
				Bar last = bars[bars.Count - 1];
				bool opensBar = tick.Time > last.Time;
				if (opensBar)
				{
					// The current bar is complete: OnBarClose sees it now, once.
					if (indicator.Calculate == Calculate.OnBarClose && indicator.CurrentBar < bars.Count - 1)
						indicator.Update(bars.Count - 1, true);
					DateTime end = last.Time + period;
					while (end < tick.Time)
						end += period;
					bars.Add(new Bar { Time = end, Open = tick.Close, High = tick.Close, Low = tick.Close, Close = tick.Close, Volume = tick.Volume });
				}
				else
				{
					last.High = Math.Max(last.High, tick.Close);
					last.Low = Math.Min(last.Low, tick.Close);
					last.Close = tick.Close;
					last.Volume += tick.Volume;
				}
				if (indicator.Calculate != Calculate.OnBarClose)
					indicator.Update(bars.Count - 1, opensBar);
			}
		}

		Render(indicator, bars, args[1]);

		foreach (KeyValuePair<string, string> text in indicator.FixedTexts)
			Console.WriteLine(text.Key + ": " + text.Value);

		indicator.SetState(State.Terminated);
		return 0;
	}

	/// <summary>
	/// Reads one record a line: "yyyyMMdd HHmmss", then numbers, split by ';'.
	/// </summary>
	private static List<Bar> Read(string path, Func<double[], Bar> make)
	{
		return File.ReadAllLines(path).Where(line => line.Trim().Length > 0).Select(line =>
		{
			string[] fields = line.Split(';');
			Bar bar = make(fields.Skip(1).Select(field => double.Parse(field, CultureInfo.InvariantCulture)).ToArray());
			bar.Time = DateTime.ParseExact(fields[0], "yyyyMMdd HHmmss", CultureInfo.InvariantCulture);
			return bar;
		}).ToList();
	}

	/// <summary>
	/// Sets a public property from "Name=Value" text, through its TypeConverter, as the property
	/// grid would.
	/// </summary>
	private static void Apply(Indicator indicator, string argument)
	{
		int equals = argument.IndexOf('=');
		PropertyDescriptor property = TypeDescriptor.GetProperties(indicator)[argument.Substring(0, equals)];
		if (property == null || property.IsReadOnly)
			throw new ArgumentException("No such property: " + argument);
		property.SetValue(indicator, property.Converter.ConvertFromInvariantString(argument.Substring(equals + 1)));
	}

	/// <summary>
	/// Renders the indicator once on a bitmap sized to the chart and saves it as PNG. Each bar
	/// takes BarWidth pixels; prices run from the lowest low at the bottom to the highest high at
	/// the top.
	/// </summary>
	private static void Render(Indicator indicator, Bars bars, string path)
	{
		var chartControl = new ChartControl(BarWidth);
		var chartScale = new ChartScale(bars.Min(bar => bar.Low), bars.Max(bar => bar.High), ChartHeight);
		indicator.ChartControl = chartControl;
		indicator.ChartBars = new ChartBars { ToIndex = bars.Count - 1 };

		int width = (int)(bars.Count * BarWidth + LabelRoom);
		using (var imagingFactory = new ImagingFactory())
		using (var factory = new SharpDX.Direct2D1.Factory())
		using (var bitmap = new SharpDX.WIC.Bitmap(imagingFactory, width, (int)ChartHeight, SharpDX.WIC.PixelFormat.Format32bppPBGRA, BitmapCreateCacheOption.CacheOnLoad))
		using (var renderTarget = new WicRenderTarget(factory, bitmap, new RenderTargetProperties()))
		{
			indicator.RenderTarget = renderTarget;
			indicator.OnRenderTargetChanged();
			renderTarget.BeginDraw();
			renderTarget.Clear(new SharpDX.Color4(1, 1, 1, 1));
			indicator.Render(chartControl, chartScale);
			renderTarget.EndDraw();

			using (var stream = new WICStream(imagingFactory, path, SharpDX.IO.NativeFileAccess.Write))
			using (var encoder = new PngBitmapEncoder(imagingFactory, stream))
			using (var frame = new BitmapFrameEncode(encoder))
			{
				frame.Initialize();
				frame.WriteSource(bitmap);
				frame.Commit();
				encoder.Commit();
			}
		}
	}
}
