// Stand-in for the NinjaTrader 8 platform's data, instrument and options API: bars, trading hours
// templates, instruments and the global options, written from this project's calls. It is not the
// platform.
#region Using declarations
using System;
using System.Collections.Generic;
using System.Linq;
using NinjaTrader.Data;
#endregion

namespace NinjaTrader.Data
{
	public class Bar
	{
		public DateTime Time { get; set; }
		public double Open { get; set; }
		public double High { get; set; }
		public double Low { get; set; }
		public double Close { get; set; }
		public double Volume { get; set; }
	}

	/// <summary>
	/// The bars of one series, oldest first; index i is bar i.
	/// </summary>
	public class Bars : List<Bar>
	{
	}

	/// <summary>
	/// BeginTime and EndTime are HHMM integers. Example: 1515 is 15:15.
	/// </summary>
	public class Session
	{
		public int BeginTime { get; set; }
		public int EndTime { get; set; }
	}

	public class TradingHours
	{
		public const string UseInstrumentSettings = "<Use instrument settings>";

		private static readonly TimeZoneInfo central = TimeZoneInfo.FindSystemTimeZoneById("Central Standard Time");
		private static readonly List<TradingHours> templates = new List<TradingHours>
		{
			new TradingHours("CME US Index Futures RTH", 830, 1515),
			new TradingHours("CME US Index Futures ETH", 1700, 1600),
			new TradingHours("Default 24 x 7", 0, 0)
		};

		private readonly string name;

		private TradingHours(string name, int beginTime, int endTime)
		{
			this.name = name;
			TimeZoneInfo = central;
			Sessions = new List<Session> { new Session { BeginTime = beginTime, EndTime = endTime } };
		}

		public TimeZoneInfo TimeZoneInfo { get; private set; }
		public List<Session> Sessions { get; private set; }

		/// <summary>
		/// The template of that name, or null when there is none.
		/// </summary>
		public static TradingHours Get(string name)
		{
			return templates.FirstOrDefault(template => template.name == name);
		}

		public override string ToString()
		{
			return name;
		}
	}
}

namespace NinjaTrader.Cbi
{
	public class MasterInstrument
	{
		public double TickSize { get; set; }
		public TradingHours TradingHours { get; set; }

		/// <summary>
		/// The nearest tick price, worked out in decimal so that it is the same double as the
		/// price written out. Example: 1.1 + 0.1 with a tick size of 0.1 gives 1.2.
		/// </summary>
		public double RoundToTickSize(double price)
		{
			return (double)(Math.Round((decimal)price / (decimal)TickSize) * (decimal)TickSize);
		}
	}

	public class Instrument
	{
		public MasterInstrument MasterInstrument { get; set; }
	}
}

namespace NinjaTrader.Core
{
	public class GeneralOptions
	{
		/// <summary>
		/// The chart's time zone.
		/// </summary>
		public TimeZoneInfo TimeZoneInfo { get; set; } = TimeZoneInfo.Local;
	}

	public static class Globals
	{
		private static SharpDX.DirectWrite.Factory directWriteFactory;

		public static GeneralOptions GeneralOptions { get; } = new GeneralOptions();

		/// <summary>
		/// Made on first use and shared from then on.
		/// </summary>
		public static SharpDX.DirectWrite.Factory DirectWriteFactory
		{
			get { return directWriteFactory ?? (directWriteFactory = new SharpDX.DirectWrite.Factory()); }
		}
	}
}
