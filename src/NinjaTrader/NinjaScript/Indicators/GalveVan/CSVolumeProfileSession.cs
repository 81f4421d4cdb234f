#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using SharpDX.DirectWrite;
using NinjaTrader.Gui.Tools;
using NinjaTrader.Data;
using NinjaTrader.Core;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it! 
namespace NinjaTrader.NinjaScript.Indicators.GalveVan
{
	/// <summary>
	/// Builds one volume profile for each trading session. It keeps VPOC, VAH and VAL per session,
	/// and carries naked levels forward until a later in-session bar trades through them.
	/// </summary>
	public class CSVolumeProfileSession : Indicator
	{
		/// <summary>
		/// Entry i in every per-session list belongs to session i. Sessions are only ever added, so
		/// earlier profiles stay unchanged once closed.
		/// </summary>
		private List<Dictionary<double, double>> sessionVolumeProfiles;
		private List<double> vpocLevels;
		private List<int> sessionStartBarIndices;
		private List<int> sessionLastBarIndices;
		private double priceTickSize;
		
		private SharpDX.Direct2D1.Brush volumeProfileBrush;
		private SharpDX.Direct2D1.Brush valueAreaBrush;
		
		private TradingHours tradingHours;
	    private TimeSpan sessionStartTime;
	    private TimeSpan sessionEndTime;

		private double processedBarVolume = 0;
		private bool firstTickReceived = false;
		
		private bool sessionHasStarted = false;

		private TimeZoneInfo tradingHoursTimeZone;
		private TimeZoneInfo chartTimeZone;
		
		private List<NakedLevel> nakedVPOCs;
		
		private int currentSessionIndex = -1;

		private bool previousSessionHasStarted = false;
		
		private List<double> vahLevels; // Value Area High levels for each session
    	private List<double> valLevels; // Value Area Low levels for each session
    	private List<NakedLevel> nakedVAHLevels; // Naked Value Area High levels
    	private List<NakedLevel> nakedVALLevels; // Naked Value Area Low levels
    	
    	private List<List<VpocChange>> vpocChanges; // Stores VPOC changes for developing VPOC for each session
		
		public CSVolumeProfileSession()
		{
			VendorLicense("GalveVan", "VolumeProfileSession", "www.vendor.example", "support@vendor.example", null);
		}
		
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description = @"Displays a session-based volume profile on the chart.";
				Name = "Session Volume Profile";
				Calculate = Calculate.OnBarClose;
				IsOverlay = true;
				
				// Default visual settings
				ProfileColor = Brushes.DodgerBlue;
				ProfileOpacity = 0.5; // 50%
				VPOCLineColor = Brushes.Red;
				VPOCLineOpacity = 0.8; // 80%
				VPOCLineWidth = 2;
				VPOCLineStyle = SimpleLineStyle.Solid;
				ValueAreaColor = Brushes.DodgerBlue;
				ValueAreaOpacity = 0.8; // 80%
				ProfileDisplaySide = ProfileDisplaySideOption.Left; // Default to left side
				
				// Default feature settings
				EnableVPOC = true;
				DevelopingVPOC = false;
				EnableValueArea = true;
				ScaleFactor = 2;
				ValueAreaPercentage = 68; // 68%
				
				// Default settings for naked levels
				DisplayNakedVPOC = true;
				NakedVPOCLineColor = Brushes.Red;
				NakedVPOCLineOpacity = 0.5; // 50%
				NakedVPOCLineWidth = 2;
				NakedVPOCLineStyle = SimpleLineStyle.Dash;
				
				// Default settings for Value Area High/Low lines
				DisplayVAHLines = true;
				
				// Default Value Area High settings
    			VAHLineColor = Brushes.DodgerBlue;
    			VAHLineOpacity = 0.8;
    			VAHLineWidth = 2;
    			VAHLineStyle = SimpleLineStyle.Solid;
    
    			// Default Value Area Low settings
    			VALLineColor = Brushes.DodgerBlue;
    			VALLineOpacity = 0.8;
    			VALLineWidth = 2;
    			VALLineStyle = SimpleLineStyle.Solid;
				
				// Naked Value Area levels are hidden by default
				DisplayNakedValueArea = false;
				
				// Default Naked Value Area High settings
    			NakedVAHLineColor = Brushes.DodgerBlue;
    			NakedVAHLineOpacity = 0.5;
    			NakedVAHLineWidth = 2;
    			NakedVAHLineStyle = SimpleLineStyle.Dash;
    
    			// Default Naked Value Area Low settings
    			NakedVALLineColor = Brushes.DodgerBlue;
    			NakedVALLineOpacity = 0.5;
    			NakedVALLineWidth = 2;
    			NakedVALLineStyle = SimpleLineStyle.Dash;
    			
    			// Naked level labels are hidden by default
				DisplayNakedVPOCLabel = false;
				DisplayNakedVALabels = false;
				
				// Set default font for naked level labels
    			NakedLevelLabelFont = new NinjaTrader.Gui.Tools.SimpleFont("Arial", 12) { Bold = true };
    			
    			// Set default font for current session labels
				CurrentSessionLabelFont = new NinjaTrader.Gui.Tools.SimpleFont("Arial", 12) { Bold = true };

				// Current session labels are shown by default
				DisplayCurrentSessionLabels = true;
				
				// Default trading hours
				tradingHours = TradingHours.Get("CME US Index Futures RTH");
				

			}
			else if (State == State.DataLoaded)
			{
			    sessionVolumeProfiles = new List<Dictionary<double, double>>();
			    vpocLevels = new List<double>();
			    sessionStartBarIndices = new List<int>();
			    sessionLastBarIndices = new List<int>();
			    priceTickSize = TickSize;
			    // UseInstrumentSettings chosen before Bars existed is mapped here.
			    if (tradingHours == null)
			        tradingHours = Instrument.MasterInstrument.TradingHours;
			    tradingHoursTimeZone = tradingHours.TimeZoneInfo;
				chartTimeZone = Globals.GeneralOptions.TimeZoneInfo;
				
				// Initialize the list for naked VPOC levels
				nakedVPOCs = new List<NakedLevel>();
				
				// No session has started yet
				currentSessionIndex = -1;
				
				previousSessionHasStarted = false;
				
				vahLevels = new List<double>();
                valLevels = new List<double>();
                nakedVAHLevels = new List<NakedLevel>();
                nakedVALLevels = new List<NakedLevel>();
                
                vpocChanges = new List<List<VpocChange>>();
			}
			else if (State == State.Terminated)
			{
				if (volumeProfileBrush != null)
				{
				    volumeProfileBrush.Dispose();
				    volumeProfileBrush = null;
				}
				
			    if (valueAreaBrush != null)
			    {
			        valueAreaBrush.Dispose();
			        valueAreaBrush = null;
			    }
			}
			else if (State == State.Configure)
			{
				 // Set ZOrder to -1
				SetZOrder(-1);
			}
		}

		protected override void OnBarUpdate()
		{
		    // Check if the calculation method is OnPriceChange and display a warning message
		    if (Calculate == Calculate.OnPriceChange)
		    {
		        // Display the message on the chart at the top left corner
		        Draw.TextFixed(this, "ErrorMessage", "Session Volume Profile: OnPriceChange calculation method is not supported.", TextPosition.TopLeft);
		        return;
		    }
		    // Convert session start and end times to chart's time zone
		    DateTime sessionStartTimeInTradingHoursTimeZone = ConvertToDateTime(tradingHours.Sessions[0].BeginTime);
		    DateTime sessionEndTimeInTradingHoursTimeZone = ConvertToDateTime(tradingHours.Sessions[0].EndTime);
		
		    // Converting on the bar's own date applies that date's offset rules, so daylight-saving
		    // shifts between the two time zones are reflected.
		    DateTime sessionStartTimeInChartTimeZone = TimeZoneInfo.ConvertTime(sessionStartTimeInTradingHoursTimeZone, tradingHoursTimeZone, chartTimeZone);
		    DateTime sessionEndTimeInChartTimeZone = TimeZoneInfo.ConvertTime(sessionEndTimeInTradingHoursTimeZone, tradingHoursTimeZone, chartTimeZone);
		    
		    sessionStartTime = sessionStartTimeInChartTimeZone.TimeOfDay;
		    sessionEndTime = sessionEndTimeInChartTimeZone.TimeOfDay;
		
		    // Handle session start and end processing (volume profile calculations)
		    if (State == State.Historical || Calculate == Calculate.OnBarClose)
		    {
		        // When the end time is earlier than the start time, the session runs past
		        // midnight. Bars from the start time to the end of the day, and from midnight up
		        // to the end time, both count as inside.
		        if (sessionEndTime < sessionStartTime) // Session spans across midnight
		        {
		            // The 23.9999-hour limit is about 23:59:59.64. A bar stamped in the last
		            // fraction of a second before midnight fails this test and also the midnight
		            // test below.
		            if ((Time[0].TimeOfDay >= sessionStartTime && Time[0].TimeOfDay <= TimeSpan.FromHours(23.9999)) ||
		                (Time[0].TimeOfDay >= TimeSpan.Zero && Time[0].TimeOfDay < sessionEndTime))
		            {
		                HandleSessionStartAndVolumeProcessing();
		            }
		            else
		            {
		                sessionHasStarted = false;
		            }
		        }
		        else if (sessionStartTime == sessionEndTime) // Session is 24 hours
		        {
		            // Equal start and end times mean a 24-hour session. After midnight, bars
		            // continue the session only if it has already started.
		            if (Time[0].TimeOfDay >= sessionStartTime || 
		                (Time[0].TimeOfDay < sessionEndTime && sessionHasStarted)) // New session within 24 hours
		            {
		                HandleSessionStartAndVolumeProcessing();
		                
		                // The first bar to reach the boundary, stamped exactly at it or past it, is
		                // added to the session, then the session is closed. The next bar at or after
		                // the start time then opens a new profile.
		                if(ReachesSessionBoundary(0) && sessionHasStarted)
		                {
		                    sessionHasStarted = false;
		                }
		            }
		            else
		            {
		                sessionHasStarted = false;
		            }
		        }
		        else // Normal day session
		        {
		            // Day session: the start time is included and the end time is not.
		            if (Time[0].TimeOfDay >= sessionStartTime && Time[0].TimeOfDay < sessionEndTime)
		            {
		                HandleSessionStartAndVolumeProcessing();
		            }
		            else
		            {
		                sessionHasStarted = false;
		            }
		        }
		    }
		
		    // Handle tick-by-tick volume processing regardless of the bar that it is
		    if (State != State.Historical && Calculate == Calculate.OnEachTick)
		    {
		        HandleTickVolumeProcessing();
		    }
		    // If we've just transitioned from inside to outside the session, calculate naked VPOC/VAH/VAL
		    // and add to the naked level lists
		    if (previousSessionHasStarted && !sessionHasStarted)
		    {   
		        // When transitioning from session start to end
		        if (DisplayNakedVPOC && currentSessionIndex >= 0)
		        {
		            double vpocPrice = vpocLevels[currentSessionIndex];
		            lock (nakedVPOCs) nakedVPOCs.Add(new NakedLevel
		            {
		                Price = vpocPrice,
		                StartBarIndex = CurrentBar,
		                StartTime = Time[0],
		                Type = "VPOC",
		                EndBarIndex = -1
		            });
		        }
		        
		        if (DisplayNakedValueArea && currentSessionIndex >= 0)
		        {
		            double vahPrice = vahLevels[currentSessionIndex];
		            double valPrice = valLevels[currentSessionIndex];
		            
		            lock (nakedVAHLevels) nakedVAHLevels.Add(new NakedLevel
		            {
		                Price = vahPrice,
		                StartBarIndex = CurrentBar,
		                StartTime = Time[0],
		                Type = "VAH",
		                EndBarIndex = -1
		            });
		            
		            lock (nakedVALLevels) nakedVALLevels.Add(new NakedLevel
		            {
		                Price = valPrice,
		                StartBarIndex = CurrentBar,
		                StartTime = Time[0],
		                Type = "VAL",
		                EndBarIndex = -1
		            });
		        }
		    }
		    
		    // Store current state for the next bar
		    previousSessionHasStarted = sessionHasStarted;
		    
		    // Check for naked VPOC levels that have been touched
		    if (sessionHasStarted)
		    {
		        // Check all existing VPOCs
		        if (nakedVPOCs.Count > 0)
		        {
		            for (int i = 0; i < nakedVPOCs.Count; i++)
		            {
		                NakedLevel level = nakedVPOCs[i];
		                // A level is touched when the bar's high-low range includes its price.
		                // After that it keeps its end bar and stops extending.
		                if (level.EndBarIndex == -1 && High[0] >= level.Price && Low[0] <= level.Price)
		                {
		                    level.EndBarIndex = CurrentBar;
		                }
		            }
		        }
		        
		        // Check all existing VAH levels
		        if (nakedVAHLevels.Count > 0)
		        {
		            for (int i = 0; i < nakedVAHLevels.Count; i++)
		            {
		                NakedLevel level = nakedVAHLevels[i];
		                if (level.EndBarIndex == -1 && High[0] >= level.Price && Low[0] <= level.Price)
		                {
		                    level.EndBarIndex = CurrentBar;
		                }
		            }
		        }
		        
		        // Check all existing VAL levels
		        if (nakedVALLevels.Count > 0)
		        {
		            for (int i = 0; i < nakedVALLevels.Count; i++)
		            {
		                NakedLevel level = nakedVALLevels[i];
		                if (level.EndBarIndex == -1 && High[0] >= level.Price && Low[0] <= level.Price)
		                {
		                    level.EndBarIndex = CurrentBar;
		                }
		            }
		        }
		    }
		}
		
		
		/// <summary>
		/// Opens a profile on the first in-session bar, then adds the bar's volume. All per-session
		/// lists grow together, so one index addresses every list.
		/// </summary>
		private void HandleSessionStartAndVolumeProcessing()
		{
		    // Start a new session if one hasn't started yet
		    if (!sessionHasStarted)
		    {
		        sessionVolumeProfiles.Add(new Dictionary<double, double>());
		        vpocLevels.Add(0);
		        vahLevels.Add(0);
                valLevels.Add(0);
                vpocChanges.Add(new List<VpocChange>());
		        sessionStartBarIndices.Add(CurrentBar);
		        sessionLastBarIndices.Add(CurrentBar);
		        sessionHasStarted = true;
		        
		       // Every per-session list is indexed by this value, so they must all be added to
		       // before it is set.
		       currentSessionIndex = sessionVolumeProfiles.Count - 1;
		    }
		
		    // Update the last bar index if the session is still active
		    if (sessionHasStarted && sessionStartBarIndices.Count > 0 && sessionLastBarIndices.Count > 0)
		    {
		        sessionLastBarIndices[sessionLastBarIndices.Count - 1] = CurrentBar;
		    }
		
		    // Distribute volume only for bars within the active session
		    if (sessionHasStarted && sessionVolumeProfiles.Count > 0)
		    {
		        // Distribute the volume of the current bar within the range of its low and high
		        distributeVolume(Volume[0], Low[0], High[0], sessionVolumeProfiles.Count - 1);
		
		        // Calculate VPOC and Value Area if either is enabled
		        if (EnableVPOC || EnableValueArea)
		        {
		            CalculateVPOCAndValueArea(sessionVolumeProfiles.Count - 1);
		            
		            // Track VPOC changes for developing VPOC
                    if (DevelopingVPOC && EnableVPOC)
                    {
                        double newVpocLevel = vpocLevels[currentSessionIndex];
                        
                        // Check if VPOC changed
                        List<VpocChange> changes = vpocChanges[currentSessionIndex];
                        
                        // Record the change if this is a new level or a different price from the previous change
                        if (changes.Count == 0 || Math.Abs(changes.Last().Price - newVpocLevel) > 0.00001)
                        {
                            changes.Add(new VpocChange { BarIndex = CurrentBar, Price = newVpocLevel });
                        }
                    }
		        }
		    }
		}
		
		private void HandleTickVolumeProcessing()
		{
		    double currentVolume = Volume[0];
		    double currentPrice = Close[0];
		    
		    // Check if current time is within session bounds
		    bool isCurrentTimeWithinSession = false;
		
		    // Check if we need to adjust session state based on current tick time
		    if (sessionEndTime < sessionStartTime) // Overnight session
		    {
		        isCurrentTimeWithinSession = (Time[0].TimeOfDay >= sessionStartTime && Time[0].TimeOfDay <= TimeSpan.FromHours(23.9999)) ||
		                                    (Time[0].TimeOfDay >= TimeSpan.Zero && Time[0].TimeOfDay < sessionEndTime);
		    }
		    else if (sessionStartTime == sessionEndTime) // 24-hour session
		    {
		        // As in OnBarUpdate, the bar that reached the boundary stays in its session. The
		        // first tick of the next bar ends it, and the next tick opens a new one.
		        isCurrentTimeWithinSession = !(IsFirstTickOfBar && CurrentBar > 0 && ReachesSessionBoundary(1));
		    }
		    else // Normal session
		    {
		        isCurrentTimeWithinSession = (Time[0].TimeOfDay >= sessionStartTime && Time[0].TimeOfDay < sessionEndTime);
		    }
		
		    // Update session state based on current tick time
		    if (isCurrentTimeWithinSession)
		    {
		        // Start new session if needed
		        if (!sessionHasStarted)
		        {
		            sessionVolumeProfiles.Add(new Dictionary<double, double>());
		            vpocLevels.Add(0);
		            vahLevels.Add(0);
                    valLevels.Add(0);
                    vpocChanges.Add(new List<VpocChange>());
		            sessionStartBarIndices.Add(CurrentBar);
		            sessionLastBarIndices.Add(CurrentBar);
		            sessionHasStarted = true;
		            currentSessionIndex = sessionVolumeProfiles.Count - 1;
		        }
		        
		        // Update last bar index
		        if (sessionHasStarted && sessionStartBarIndices.Count > 0 && sessionLastBarIndices.Count > 0)
		        {
		            sessionLastBarIndices[sessionLastBarIndices.Count - 1] = CurrentBar;
		        }
		    }
		    else
		    {
		        // Mark session as ended
		        sessionHasStarted = false;
		    }
		
		    // Handle first tick specially
		    if (!firstTickReceived)
		    {
		        firstTickReceived = true;
		        processedBarVolume += currentVolume;
		        
		        if (sessionHasStarted && sessionVolumeProfiles.Count > 0)
		        {
		            distributeVolume(Volume[0], Low[0], High[0], sessionVolumeProfiles.Count - 1);
		        }
		    }
		
		    // Reset tick volume at the start of a new bar, unless the first-tick block above has
		    // just counted this bar's volume
		    else if (IsFirstTickOfBar)
		    {
		        processedBarVolume = 0;
		    }
		
		    // Subtract previously processed volume
		    currentVolume -= processedBarVolume;
		
		    // Locks the current profile dictionary, as distributeVolume and OnRender do, so they
		    // exclude one another.
		    lock (sessionVolumeProfiles.Count > 0 ? (object)sessionVolumeProfiles[sessionVolumeProfiles.Count - 1] : sessionVolumeProfiles)
		    {
		        // Update the volume distribution while within a session
		        if (sessionHasStarted && sessionVolumeProfiles.Count > 0)
		        {
		            // Tick volume is put on the exact Close price. It is not spread across the bar
		            // range, so these rows are keyed by the raw trade price.
		            if (!sessionVolumeProfiles[sessionVolumeProfiles.Count - 1].ContainsKey(currentPrice))
		            {
		                sessionVolumeProfiles[sessionVolumeProfiles.Count - 1][currentPrice] = 0;
		            }
		            
		            sessionVolumeProfiles[sessionVolumeProfiles.Count - 1][currentPrice] += currentVolume;
		            
		            // Update VPOC and value area if enabled
		            if (EnableVPOC || EnableValueArea)
		            {
		                double maxVol;
		                // The VPOC check matches distributeVolume: it takes this price when the
		                // old VPOC row is missing or now holds less volume.
		                if (!sessionVolumeProfiles[sessionVolumeProfiles.Count - 1].TryGetValue(vpocLevels[sessionVolumeProfiles.Count - 1], out maxVol) 
		                    || sessionVolumeProfiles[sessionVolumeProfiles.Count - 1][currentPrice] > maxVol)
		                {
		                    vpocLevels[sessionVolumeProfiles.Count - 1] = currentPrice;
		                }
		                
		                CalculateVPOCAndValueArea(sessionVolumeProfiles.Count - 1);
		                
		                // Track VPOC changes for developing VPOC
                        if (DevelopingVPOC && EnableVPOC)
                        {
                            double newVpocLevel = vpocLevels[sessionVolumeProfiles.Count - 1];
                            
                            // Check if VPOC changed
                            List<VpocChange> changes = vpocChanges[sessionVolumeProfiles.Count - 1];
                            
                            // Record the change if this is a new level or a different price from the previous change
                            if (changes.Count == 0 || Math.Abs(changes.Last().Price - newVpocLevel) > 0.00001)
                            {
                                changes.Add(new VpocChange { BarIndex = CurrentBar, Price = newVpocLevel });
                            }
                        }
		            }
		        }
		    }
		
		    // Update the processed bar volume
		    processedBarVolume += currentVolume;
		}

		/// <summary>
		/// Splits an HHMM integer into hour and minute. Example: 1615 gives 16:15. The date part is
		/// the current bar's date.
		/// </summary>
		private DateTime ConvertToDateTime(int hhmm)
		{
		    int hour = hhmm / 100;
		    int minute = hhmm % 100;
		    return new DateTime(Time[0].Year, Time[0].Month, Time[0].Day, hour, minute, 0, DateTimeKind.Unspecified);
		}

		private bool IsSessionStart(DateTime barTime)
	    {
	        return !sessionHasStarted && barTime.TimeOfDay >= sessionStartTime;
	    }
		
		/// <summary>
		/// For a 24-hour session: true when the bar barsAgo is the first to reach the boundary,
		/// stamped exactly at it or past it, as tick or range bars and gaps leave it.
		/// </summary>
		private bool ReachesSessionBoundary(int barsAgo)
		{
		    DateTime boundary = Time[barsAgo].Date + sessionEndTime;
		    if (boundary > Time[barsAgo])
		        boundary = boundary.AddDays(-1);
		    return CurrentBar > barsAgo ? Time[barsAgo + 1] < boundary : Time[barsAgo] == boundary;
		}
		
		private void distributeVolume(double totalVolume, double barLow, double barHigh, int sessionIndex)
		{
			// Calculate the number of price ticks within the range
			int priceLevelCount = (int)Math.Round((barHigh - barLow) / priceTickSize) + 1;
			// Spreads the bar's volume evenly over its rows. Example: 1000 contracts over 4 rows
			// puts 250 on each.
			double volumePerTick = totalVolume / priceLevelCount;
		
			// Start with the lower price and distribute volume to each tick
			double currentPriceLevel = barLow;
		
			// Lock the session's specific profile while modifying
			lock (sessionVolumeProfiles[sessionIndex])
			{
			    // Each step is rounded to the tick size, so keys stay exact tick prices, and half a
			    // tick of slack keeps the last row when rounding leaves barHigh just below it.
			    while (currentPriceLevel <= barHigh + priceTickSize / 2)
			    {
			        if (!sessionVolumeProfiles[sessionIndex].ContainsKey(currentPriceLevel))
			        {
			            sessionVolumeProfiles[sessionIndex][currentPriceLevel] = 0;
			        }
			
			        sessionVolumeProfiles[sessionIndex][currentPriceLevel] += volumePerTick;
			        double maxVol;
				    // The VPOC moves to this row when the stored VPOC price is not yet a key, or
				    // when this row now holds more volume. Ties keep the earlier row, so the
				    // lowest row reaching the maximum first wins within a bar.
				    if (!sessionVolumeProfiles[sessionIndex].TryGetValue(vpocLevels[sessionIndex], out maxVol) 
				        || sessionVolumeProfiles[sessionIndex][currentPriceLevel] > maxVol)
				    {
				        vpocLevels[sessionIndex] = currentPriceLevel;
				    }
			        currentPriceLevel = Instrument.MasterInstrument.RoundToTickSize(currentPriceLevel + priceTickSize);
			    }
			}
		}

		
		private void CalculateVPOCAndValueArea(int sessionIndex)
		{
		    double minVal, maxVal;
		    CalculateValueAreaLimits(out minVal, out maxVal, sessionIndex);
		
		    // Update the VAL and VAH for the current session
		    valLevels[sessionIndex] = minVal;
		    vahLevels[sessionIndex] = maxVal;
		}
		
		private void CalculateValueAreaLimits(out double minValueAreaPrice, out double maxValueAreaPrice, int sessionIndex)
		{
		    // Sort the keys by volume (descending order)
		    List<KeyValuePair<double, double>> sortedByValue = sessionVolumeProfiles[sessionIndex]
		        .OrderByDescending(x => x.Value)
		        .ToList();
		    
		    double totalVolume = sessionVolumeProfiles[sessionIndex].Values.Sum();
		    // Example: a session total of 50,000 at 68% gives a target of 34,000 contracts.
		    double valueAreaVolume = totalVolume * (ValueAreaPercentage / 100.0);
		    
		    double cumulativeVolume = 0;
		    
		    // Initialize min/max prices with VPOC
		    minValueAreaPrice = vpocLevels[sessionIndex];
		    maxValueAreaPrice = vpocLevels[sessionIndex];
		    
		    // Iterate through the volume profile in descending order of volume
		    foreach (var kv in sortedByValue)
		    {
		        cumulativeVolume += kv.Value;
		        
		        // Expand the price boundaries to include the highest and lowest VPOC prices
		        if (kv.Key < minValueAreaPrice)
		        {
		            minValueAreaPrice = kv.Key;
		        }
		        if (kv.Key > maxValueAreaPrice)
		        {
		            maxValueAreaPrice = kv.Key;
		        }
		        
		        // Stop once we've captured the required percentage of total volume
		        if (cumulativeVolume >= valueAreaVolume)
		        {
		            break;
		        }
		    }
		    
		}

		public override void OnRenderTargetChanged()
		{
			base.OnRenderTargetChanged();

			// Device brushes belong to one render target and must be rebuilt whenever it changes.
			// Colours that are not solid leave the old, disposed brush in the field.
			volumeProfileBrush?.Dispose();
			valueAreaBrush?.Dispose();

			if (RenderTarget != null)
			{
				// Ensure ProfileColor is a SolidColorBrush
				if (ProfileColor is SolidColorBrush profileSolidColorBrush)
				{
				    // Convert the WPF Brush to a DirectX Brush
				    System.Windows.Media.Color profileColor = profileSolidColorBrush.Color;
				    volumeProfileBrush = new SharpDX.Direct2D1.SolidColorBrush(
				        RenderTarget,
				        new SharpDX.Color4(
				            profileColor.R / 255f,
				            profileColor.G / 255f,
				            profileColor.B / 255f,
				            (float)ProfileOpacity
				        )
				    );
				}

				// Ensure ValueAreaColor is a SolidColorBrush
				if (ValueAreaColor is SolidColorBrush valueAreaSolidColorBrush)
				{
				    // Convert the WPF Brush to a DirectX Brush
				    System.Windows.Media.Color valueAreaColor = valueAreaSolidColorBrush.Color;
				    valueAreaBrush = new SharpDX.Direct2D1.SolidColorBrush(
				        RenderTarget,
				        new SharpDX.Color4(
				            valueAreaColor.R / 255f,
				            valueAreaColor.G / 255f,
				            valueAreaColor.B / 255f,
				            (float)ValueAreaOpacity
				        )
				    );
				}
			}
		}

		protected override void OnRender(ChartControl chartControl, ChartScale chartScale)
		{
		    // Nothing is drawn until OnRenderTargetChanged has built the profile brush, and the
		    // value-area brush too when that option is on.
		    if (volumeProfileBrush == null || (EnableValueArea && valueAreaBrush == null)) return;
		    if (Bars == null || ChartControl == null || sessionVolumeProfiles.Count == 0) return;
		
		    for (int i = 0; i < sessionVolumeProfiles.Count; i++)
		    {
		        int startBarIndex = sessionStartBarIndices[i];
		        int endBarIndex = sessionLastBarIndices[i];
		
		        float xStart = chartControl.GetXByBarIndex(ChartBars, startBarIndex);
		        float xEnd = chartControl.GetXByBarIndex(ChartBars, endBarIndex);
		
		        lock (sessionVolumeProfiles[i])
		        {
		            // Pixels per contract: the largest row fills 1/ScaleFactor of the session's width.
		            // Example: a 400 px session, ScaleFactor 2 and a 2,000-contract maximum give 0.1
		            // px per contract.
		            double scale = Math.Abs(xEnd - xStart) / ScaleFactor / sessionVolumeProfiles[i].Values.Max();
		
		            // Initialize min/max Value Area prices
		            double minValueAreaPrice = double.NegativeInfinity;
		            double maxValueAreaPrice = double.NegativeInfinity;
		
		            // With the value area off, both bounds stay at negative infinity: no row meets the
		            // value-area segment or the part below, and the part above spans each whole row,
		            // so every row is filled once with the profile brush alone.
		            if (EnableValueArea)
					{
				        minValueAreaPrice = valLevels[i];
						maxValueAreaPrice = vahLevels[i];
					}
		
		            // Determine profile bounds
		            var priceLevels = sessionVolumeProfiles[i].Keys.ToList();
		            double profileMaxPrice = priceLevels.Max();
		            double profileMinPrice = priceLevels.Min();
		
		            foreach (var levelVolume in sessionVolumeProfiles[i])
		            {
		                double midPrice = levelVolume.Key;
		                double volume = levelVolume.Value;
		
		                // Calculate high and low prices for this profile row
		                double yLow = midPrice - (priceTickSize / 2);
		                double yHigh = midPrice + (priceTickSize / 2);
		
		                // Constrain y-coordinates within the profile bounds
		                yLow = Math.Max(yLow, profileMinPrice);
		                yHigh = Math.Min(yHigh, profileMaxPrice);
		
		                double lineWidth = volume * scale;
		
		                // Determine the boundaries of the current profile row
		                double rowBoundaryLow = Math.Max(yLow, minValueAreaPrice);
		                double rowBoundaryHigh = Math.Min(yHigh, maxValueAreaPrice);
		
		                // Draw the Value Area segment if it exists
		                if (rowBoundaryLow < rowBoundaryHigh)
		                {
		                    double rowYHigh = chartScale.GetYByValue(rowBoundaryHigh);
		                    double rowYLow = chartScale.GetYByValue(rowBoundaryLow);
		
		                    float yCoordinate = (float)Math.Min(rowYHigh, rowYLow);
		                    float heightPixels = (float)Math.Abs(rowYHigh - rowYLow);
		
		                    // On the right side, bars grow leftward from the session's last bar.
		                    // On the left side they grow rightward from its first bar.
		                    if (ProfileDisplaySide == ProfileDisplaySideOption.Right)
		                    {
		                        RenderTarget.FillRectangle(
		                            new SharpDX.RectangleF(xEnd - (float)lineWidth, yCoordinate, (float)lineWidth, heightPixels),
		                            valueAreaBrush
		                        );
		                    }
		                    else
		                    {
		                        RenderTarget.FillRectangle(
		                            new SharpDX.RectangleF(xStart, yCoordinate, (float)lineWidth, heightPixels),
		                            valueAreaBrush
		                        );
		                    }
		                }
		
		                // Draw the part above the Value Area boundary
		                if (yHigh > maxValueAreaPrice)
		                {
		                    double boundaryLow = Math.Max(yLow, maxValueAreaPrice);
		                    double yHeightHigh = chartScale.GetYByValue(yHigh);
		                    double yHeightBoundary = chartScale.GetYByValue(boundaryLow);
		
		                    float yCoordinateTop = (float)Math.Min(yHeightHigh, yHeightBoundary);
		                    float heightPixelsTop = (float)Math.Abs(yHeightHigh - yHeightBoundary);
		
		                    if (heightPixelsTop > 0)
		                    {
		                        if (ProfileDisplaySide == ProfileDisplaySideOption.Right)
		                        {
		                            RenderTarget.FillRectangle(
		                                new SharpDX.RectangleF(xEnd - (float)lineWidth, yCoordinateTop, (float)lineWidth, heightPixelsTop),
		                                volumeProfileBrush
		                            );
		                        }
		                        else
		                        {
		                            RenderTarget.FillRectangle(
		                                new SharpDX.RectangleF(xStart, yCoordinateTop, (float)lineWidth, heightPixelsTop),
		                                volumeProfileBrush
		                            );
		                        }
		                    }
		                }
		
		                // Draw the part below the Value Area boundary
		                if (yLow < minValueAreaPrice)
		                {
		                    double boundaryHigh = Math.Min(yHigh, minValueAreaPrice);
		                    double yHeightLow = chartScale.GetYByValue(yLow);
		                    double yHeightBoundary = chartScale.GetYByValue(boundaryHigh);
		
		                    float yCoordinateBottom = (float)Math.Min(yHeightLow, yHeightBoundary);
		                    float heightPixelsBottom = (float)Math.Abs(yHeightLow - yHeightBoundary);
		
		                    if (heightPixelsBottom > 0)
		                    {
		                        if (ProfileDisplaySide == ProfileDisplaySideOption.Right)
		                        {
		                            RenderTarget.FillRectangle(
		                                new SharpDX.RectangleF(xEnd - (float)lineWidth, yCoordinateBottom, (float)lineWidth, heightPixelsBottom),
		                                volumeProfileBrush
		                            );
		                        }
		                        else
		                        {
		                            RenderTarget.FillRectangle(
		                                new SharpDX.RectangleF(xStart, yCoordinateBottom, (float)lineWidth, heightPixelsBottom),
		                                volumeProfileBrush
		                            );
		                        }
		                    }
		                }
		            }
		            
		              // Draw VPOC Line if VPOC is enabled
		            if (EnableVPOC && !DevelopingVPOC)
		            {
		                // Draw standard VPOC line
		                SharpDX.Direct2D1.Brush vpocBrush = VPOCLineColor.ToDxBrush2(RenderTarget);
		                vpocBrush.Opacity = (float)VPOCLineOpacity;
		                double yVPOC = chartScale.GetYByValue(vpocLevels[i]);
		                using (var strokeStyle = new SharpDX.Direct2D1.StrokeStyle(RenderTarget.Factory, new SharpDX.Direct2D1.StrokeStyleProperties() { DashStyle = ConvertDashStyle(VPOCLineStyle) }))
		                {
		                    RenderTarget.DrawLine(
		                        new SharpDX.Vector2(xStart, (float)yVPOC),
		                        new SharpDX.Vector2(xEnd, (float)yVPOC),
		                        vpocBrush,
		                        VPOCLineWidth,
		                        strokeStyle
		                    );
		                }
		                vpocBrush.Dispose();
		            }
		            else if (EnableVPOC && DevelopingVPOC)
		            {
		                // Draw developing VPOC with segments
		                SharpDX.Direct2D1.Brush vpocBrush = VPOCLineColor.ToDxBrush2(RenderTarget);
		                vpocBrush.Opacity = (float)VPOCLineOpacity;
		                List<VpocChange> changes = vpocChanges[i];
		                
		                // Draw segments between VPOC changes
		                for (int j = 0; j < changes.Count; j++)
		                {
		                    int changeBarIndex = changes[j].BarIndex;
		                    double vpocPrice = changes[j].Price;
		                    
		                    // Calculate x coordinates for this segment
		                    float segmentXStart = chartControl.GetXByBarIndex(ChartBars, changeBarIndex);
		                    double yPrice = chartScale.GetYByValue(vpocPrice);
		                    
		                    float segmentXEnd;
		                    
		                    // For segments except the last one, end at the next change
		                    if (j < changes.Count - 1)
		                    {
		                        segmentXEnd = chartControl.GetXByBarIndex(ChartBars, changes[j + 1].BarIndex);
		                    }
		                    else
		                    {
		                        // For the last segment, extend to the current session's end or most recent bar
		                        segmentXEnd = chartControl.GetXByBarIndex(ChartBars, endBarIndex);
		                    }
		                    
		                    // Draw horizontal segment for this VPOC level
		                    using (var strokeStyle = new SharpDX.Direct2D1.StrokeStyle(RenderTarget.Factory, new SharpDX.Direct2D1.StrokeStyleProperties() { DashStyle = ConvertDashStyle(VPOCLineStyle) }))
		                    {
		                        RenderTarget.DrawLine(
		                            new SharpDX.Vector2(segmentXStart, (float)yPrice),
		                            new SharpDX.Vector2(segmentXEnd, (float)yPrice),
		                            vpocBrush,
		                            VPOCLineWidth,
		                            strokeStyle
		                        );
		                    }
		                    
		                    // Draw vertical line to the new VPOC level if this is not the last segment
		                    if (j < changes.Count - 1)
		                    {
		                        double nextPrice = changes[j + 1].Price;
		                        float nextYPrice = chartScale.GetYByValue(nextPrice);
		                        
		                        // Draw a vertical line at the change point to connect with the next horizontal segment
		                        using (var strokeStyle = new SharpDX.Direct2D1.StrokeStyle(RenderTarget.Factory, new SharpDX.Direct2D1.StrokeStyleProperties() { DashStyle = ConvertDashStyle(VPOCLineStyle) }))
		                        {
		                            RenderTarget.DrawLine(
		                                new SharpDX.Vector2(segmentXEnd, (float)yPrice),
		                                new SharpDX.Vector2(segmentXEnd, nextYPrice),
		                                vpocBrush,
		                                VPOCLineWidth,
		                                strokeStyle
		                            );
		                        }
		                    }
		                }
		                
		                vpocBrush.Dispose();
		            }
		            
		           // Draw VAH Line if DisplayVAHLines is enabled
				    if (DisplayVAHLines)
				    {
				        SharpDX.Direct2D1.Brush vahBrush = VAHLineColor.ToDxBrush2(RenderTarget);
				        vahBrush.Opacity = (float)VAHLineOpacity;
				        double yVAH = chartScale.GetYByValue(vahLevels[i]);
				        using (var strokeStyle = new SharpDX.Direct2D1.StrokeStyle(RenderTarget.Factory, new SharpDX.Direct2D1.StrokeStyleProperties() { DashStyle = ConvertDashStyle(VAHLineStyle) }))
				        {
				            RenderTarget.DrawLine(
				                new SharpDX.Vector2(xStart, (float)yVAH),
				                new SharpDX.Vector2(xEnd, (float)yVAH),
				                vahBrush,
				                VAHLineWidth,
				                strokeStyle
				            );
				        }
				        vahBrush.Dispose();
				
				        // Draw VAL Line
				        SharpDX.Direct2D1.Brush valBrush = VALLineColor.ToDxBrush2(RenderTarget);
				        valBrush.Opacity = (float)VALLineOpacity;
				        double yVAL = chartScale.GetYByValue(valLevels[i]);
				        using (var strokeStyle = new SharpDX.Direct2D1.StrokeStyle(RenderTarget.Factory, new SharpDX.Direct2D1.StrokeStyleProperties() { DashStyle = ConvertDashStyle(VALLineStyle) }))
				        {
				            RenderTarget.DrawLine(
				                new SharpDX.Vector2(xStart, (float)yVAL),
				                new SharpDX.Vector2(xEnd, (float)yVAL),
				                valBrush,
				                VALLineWidth,
				                strokeStyle
				            );
				        }
				        valBrush.Dispose();
				    }
		            
		        }
		        
		        // Draw current session price labels if enabled and this is the most recent session
                if (DisplayCurrentSessionLabels && i == sessionVolumeProfiles.Count - 1)
                {
                    double yPrice;
                    
                    // Display VPOC price
                    if (EnableVPOC)
                    {
                        yPrice = chartScale.GetYByValue(vpocLevels[i]);
                        string vpocLabel = $"VPOC: {vpocLevels[i]:F2}";
                        DrawText(vpocLabel, xEnd, (float)yPrice, CurrentSessionLabelFont, VPOCLineColor);
                    }
                    
                    // Display VAH/VAL prices when enabled
                    if (DisplayVAHLines)
                    {
                        // Display VAH price
                        yPrice = chartScale.GetYByValue(vahLevels[i]);
                        string vahLabel = $"VAH: {vahLevels[i]:F2}";
                        DrawText(vahLabel, xEnd, (float)yPrice, CurrentSessionLabelFont, VAHLineColor);
                        
                        // Display VAL price
                        yPrice = chartScale.GetYByValue(valLevels[i]);
                        string valLabel = $"VAL: {valLevels[i]:F2}";
                        DrawText(valLabel, xEnd, (float)yPrice, CurrentSessionLabelFont, VALLineColor);
                    }
                }
	        
		    }
		    
		    // Draw naked VPOC/VAH/VAL lines
		    // Draw naked VPOC lines with their respective colors/opacities
		    if (DisplayNakedVPOC && nakedVPOCs.Count > 0)
		    {
		        lock (nakedVPOCs) foreach (NakedLevel level in nakedVPOCs)
		        {
		            int startBarIndex = level.StartBarIndex;
		            // An open level, EndBarIndex -1, extends to the last bar in view. A level
		            // touched on bar 0 also fails the > 0 test and is drawn as open.
		            int endBarIndex = (level.EndBarIndex > 0) ? level.EndBarIndex : ChartBars.ToIndex;
		
		            float xStart = chartControl.GetXByBarIndex(ChartBars, startBarIndex);
		            float xEnd = chartControl.GetXByBarIndex(ChartBars, endBarIndex);
		
		            double yPrice = chartScale.GetYByValue(level.Price);
		            
		            // Always use NakedVPOCLineColor regardless of level type
		            SharpDX.Direct2D1.Brush levelBrush = NakedVPOCLineColor.ToDxBrush2(RenderTarget);
		            levelBrush.Opacity = (float)NakedVPOCLineOpacity;
		
		            using (var strokeStyle = new SharpDX.Direct2D1.StrokeStyle(
		                RenderTarget.Factory,
		                new SharpDX.Direct2D1.StrokeStyleProperties() { DashStyle = ConvertDashStyle(NakedVPOCLineStyle) }))
		            {
		                RenderTarget.DrawLine(
		                    new SharpDX.Vector2(xStart, (float)yPrice),
		                    new SharpDX.Vector2(xEnd, (float)yPrice),
		                    levelBrush,
		                    NakedVPOCLineWidth,
		                    strokeStyle
		                );
		            }
		            
		            levelBrush.Dispose();
		            
		            // Draw the VPOC price label at the end of the line
		            if (DisplayNakedVPOCLabel)
		            {
		                string label = $"VPOC {level.StartTime:MM/dd/yyyy}: {level.Price:F2}";
		                DrawText(label, xEnd, (float)yPrice, NakedLevelLabelFont, NakedVPOCLineColor);
		            }
		        }
		    }
		
		    // Draw naked VAH lines
		    if (DisplayNakedValueArea && nakedVAHLevels.Count > 0)
		    {
		        // Create a brush for VAH lines
		        SharpDX.Direct2D1.Brush levelBrush = NakedVAHLineColor.ToDxBrush2(RenderTarget);
		        levelBrush.Opacity = (float)NakedVAHLineOpacity;
		        
		        lock (nakedVAHLevels) foreach (NakedLevel level in nakedVAHLevels)
		        {
		            int startBarIndex = level.StartBarIndex;
		            int endBarIndex = (level.EndBarIndex > 0) ? level.EndBarIndex : ChartBars.ToIndex;
		
		            float xStart = chartControl.GetXByBarIndex(ChartBars, startBarIndex);
		            float xEnd = chartControl.GetXByBarIndex(ChartBars, endBarIndex);
		
		            double yPrice = chartScale.GetYByValue(level.Price);
		
		            using (var strokeStyle = new SharpDX.Direct2D1.StrokeStyle(
		                RenderTarget.Factory,
		                new SharpDX.Direct2D1.StrokeStyleProperties() { DashStyle = ConvertDashStyle(NakedVAHLineStyle) }))
		            {
		                RenderTarget.DrawLine(
		                    new SharpDX.Vector2(xStart, (float)yPrice),
		                    new SharpDX.Vector2(xEnd, (float)yPrice),
		                    levelBrush,
		                    NakedVAHLineWidth,
		                    strokeStyle
		                );
		            }
		            
		            if (DisplayNakedVALabels)
		            {
		                string label = $"VAH {level.StartTime:MM/dd/yyyy}: {level.Price:F2}";
		                DrawText(label, xEnd, (float)yPrice, NakedLevelLabelFont, NakedVAHLineColor);
		            }
		        }
		        
		        levelBrush.Dispose();
		    }
		
		    // Draw naked VAL lines
		    if (DisplayNakedValueArea && nakedVALLevels.Count > 0)
		    {
		        // Create a brush for VAL lines
		        SharpDX.Direct2D1.Brush levelBrush = NakedVALLineColor.ToDxBrush2(RenderTarget);
		        levelBrush.Opacity = (float)NakedVALLineOpacity;
		        
		        lock (nakedVALLevels) foreach (NakedLevel level in nakedVALLevels)
		        {
		            int startBarIndex = level.StartBarIndex;
		            int endBarIndex = (level.EndBarIndex > 0) ? level.EndBarIndex : ChartBars.ToIndex;
		
		            float xStart = chartControl.GetXByBarIndex(ChartBars, startBarIndex);
		            float xEnd = chartControl.GetXByBarIndex(ChartBars, endBarIndex);
		
		            double yPrice = chartScale.GetYByValue(level.Price);
		
		            using (var strokeStyle = new SharpDX.Direct2D1.StrokeStyle(
		                RenderTarget.Factory,
		                new SharpDX.Direct2D1.StrokeStyleProperties() { DashStyle = ConvertDashStyle(NakedVALLineStyle) }))
		            {
		                RenderTarget.DrawLine(
		                    new SharpDX.Vector2(xStart, (float)yPrice),
		                    new SharpDX.Vector2(xEnd, (float)yPrice),
		                    levelBrush,
		                    NakedVALLineWidth,
		                    strokeStyle
		                );
		            }
		            
		            if (DisplayNakedVALabels)
		            {
		                string label = $"VAL {level.StartTime:MM/dd/yyyy}: {level.Price:F2}";
		                DrawText(label, xEnd, (float)yPrice, NakedLevelLabelFont, NakedVALLineColor);
		            }
		        }
		        
		        levelBrush.Dispose();
		    }
		
		    base.OnRender(chartControl, chartScale);
		}

		/// <summary>
		/// Converts a SimpleLineStyle enum value to a DashStyle enum value.
		/// </summary>
		/// <param name="dashStyle">The SimpleLineStyle value to convert.</param>
		/// <returns>The corresponding DashStyle value.</returns>
		private SharpDX.Direct2D1.DashStyle ConvertDashStyle(SimpleLineStyle dashStyle)
		{
		    switch (dashStyle)
		    {
		        case SimpleLineStyle.Dash:
		            return SharpDX.Direct2D1.DashStyle.Dash;
		        case SimpleLineStyle.DashDot:
		            return SharpDX.Direct2D1.DashStyle.DashDot;
		        case SimpleLineStyle.Solid:
		        default:
		            return SharpDX.Direct2D1.DashStyle.Solid;
		    }
		}

		private void DrawText(string text, float x, float y, NinjaTrader.Gui.Tools.SimpleFont font, Brush textColor)
		{
		    if (RenderTarget == null) return;
		
		    // A new TextFormat and brush are made for every label and disposed right after
		    // drawing.
		    SharpDX.DirectWrite.TextFormat textFormat = new SharpDX.DirectWrite.TextFormat(
		        Globals.DirectWriteFactory,
		        font.Family.ToString(),
		        font.Bold ? SharpDX.DirectWrite.FontWeight.Bold : SharpDX.DirectWrite.FontWeight.Normal,
		        font.Italic ? SharpDX.DirectWrite.FontStyle.Italic : SharpDX.DirectWrite.FontStyle.Normal,
		        (float)font.Size);
		    SharpDX.Direct2D1.Brush textBrush = textColor.ToDxBrush2(RenderTarget);
		
		    // Place the label just above the line, slightly to the right of the given point
		    float textY = y - textFormat.FontSize - 2f;
		    float textX = x + 5f;
		
		    RenderTarget.DrawText(text, textFormat, new SharpDX.RectangleF(textX, textY, 200f, textFormat.FontSize + 5f), textBrush);
		
		    textBrush.Dispose();
		    textFormat.Dispose();
		}

	    #region Properties
	    [XmlIgnore]
	    [Display(Name = "Profile Color", GroupName = "5. Plot Configuration", Order = 0)]
	    public Brush ProfileColor { get; set; }
	
	    /// <summary>
	    /// Brushes cannot be written to XML directly. This string form is what is saved and
	    /// restored, and the Brush property itself is ignored.
	    /// </summary>
	    [Browsable(false)]
	    public string ProfileColorSerializable
	    {
	        get { return SerializeBrush.BrushToString(ProfileColor); }
	        set { ProfileColor = SerializeBrush.StringToBrush(value); }
	    }
	
	    [Range(0, 100)]
	    [Display(Name = "Profile Opacity (%)", GroupName = "5. Plot Configuration", Order = 1)]
	    public int ProfileOpacityPercentage
	    {
	        // Opacity is stored as 0–1 and shown as a whole percent. Example: 0.5 reads as 50, and
	        // setting 80 stores 0.8.
	        get { return (int)(ProfileOpacity * 100); }
	        set { ProfileOpacity = value / 100.0; }
	    }
	
	    [Browsable(false)]
	    public double ProfileOpacity { get; set; }
	
	    [XmlIgnore]
	    [Display(Name = "Value Area Color", GroupName = "5. Plot Configuration", Order = 2)]
	    public Brush ValueAreaColor { get; set; }
	
	    [Browsable(false)]
	    public string ValueAreaColorSerializable
	    {
	        get { return SerializeBrush.BrushToString(ValueAreaColor); }
	        set { ValueAreaColor = SerializeBrush.StringToBrush(value); }
	    }
	
	    [Range(0, 100)]
	    [Display(Name = "Value Area Opacity (%)", GroupName = "5. Plot Configuration", Order = 3)]
	    public int ValueAreaOpacityPercentage
	    {
	        get { return (int)(ValueAreaOpacity * 100); }
	        set { ValueAreaOpacity = value / 100.0; }
	    }
	
	    [Browsable(false)]
	    public double ValueAreaOpacity { get; set; }
	
	    [XmlIgnore]
	    [Display(Name = "VPOC Line Color", GroupName = "5. Plot Configuration", Order = 4)]
	    public Brush VPOCLineColor { get; set; }
	
	    [Browsable(false)]
	    public string VPOCLineColorSerializable
	    {
	        get { return SerializeBrush.BrushToString(VPOCLineColor); }
	        set { VPOCLineColor = SerializeBrush.StringToBrush(value); }
	    }
	
	    [Range(0, 100)]
	    [Display(Name = "VPOC Line Opacity (%)", GroupName = "5. Plot Configuration", Order = 5)]
	    public int VPOCLineOpacityPercentage
	    {
	        get { return (int)(VPOCLineOpacity * 100); }
	        set { VPOCLineOpacity = value / 100.0; }
	    }
	
	    [Browsable(false)]
	    public double VPOCLineOpacity { get; set; }
	
	    [Range(1, 10)]
	    [Display(Name = "VPOC Line Width", GroupName = "5. Plot Configuration", Order = 6)]
	    public float VPOCLineWidth { get; set; }
	
	    [Display(Name = "VPOC Line Style", GroupName = "5. Plot Configuration", Order = 7)]
	    public SimpleLineStyle VPOCLineStyle { get; set; } // Dropdown for line style
	
	    [XmlIgnore]
		[Display(Name = "Naked VPOC Line Color", GroupName = "5. Plot Configuration", Order = 10)]
		public Brush NakedVPOCLineColor { get; set; }
	
		[Browsable(false)]
		public string NakedVPOCLineColorSerializable
		{
		    get { return SerializeBrush.BrushToString(NakedVPOCLineColor); }
		    set { NakedVPOCLineColor = SerializeBrush.StringToBrush(value); }
		}
	
		[Range(0, 100)]
		[Display(Name = "Naked VPOC Line Opacity (%)", GroupName = "5. Plot Configuration", Order = 11)]
		public int NakedVPOCLineOpacityPercentage
		{
		    get { return (int)(NakedVPOCLineOpacity * 100); }
		    set { NakedVPOCLineOpacity = value / 100.0; }
		}
	
		[Browsable(false)]
		public double NakedVPOCLineOpacity { get; set; }
	
		[Range(1, 10)]
		[Display(Name = "Naked VPOC Line Width", GroupName = "5. Plot Configuration", Order = 12)]
		public float NakedVPOCLineWidth { get; set; }
	
		[Display(Name = "Naked VPOC Line Style", GroupName = "5. Plot Configuration", Order = 13)]
		public SimpleLineStyle NakedVPOCLineStyle { get; set; }
	    
	    // Value Area High properties
		[XmlIgnore]
		[Display(Name = "Value Area High Line Color", GroupName = "5. Plot Configuration", Order = 20)]
		public Brush VAHLineColor { get; set; }
	
		[Browsable(false)]
		public string VAHLineColorSerializable
		{
		    get { return SerializeBrush.BrushToString(VAHLineColor); }
		    set { VAHLineColor = SerializeBrush.StringToBrush(value); }
		}
	
		[Range(0, 100)]
		[Display(Name = "Value Area High Line Opacity (%)", GroupName = "5. Plot Configuration", Order = 21)]
		public int VAHLineOpacityPercentage
		{
		    get { return (int)(VAHLineOpacity * 100); }
		    set { VAHLineOpacity = value / 100.0; }
		}
	
		[Browsable(false)]
		public double VAHLineOpacity { get; set; }
	
		[Range(1, 10)]
		[Display(Name = "Value Area High Line Width", GroupName = "5. Plot Configuration", Order = 22)]
		public float VAHLineWidth { get; set; }
	
		[Display(Name = "Value Area High Line Style", GroupName = "5. Plot Configuration", Order = 23)]
		public SimpleLineStyle VAHLineStyle { get; set; }
		
		[XmlIgnore]
		[Display(Name = "Naked VAH Line Color", GroupName = "5. Plot Configuration", Order = 24)]
		public Brush NakedVAHLineColor { get; set; }
	
		[Browsable(false)]
		public string NakedVAHLineColorSerializable
		{
		    get { return SerializeBrush.BrushToString(NakedVAHLineColor); }
		    set { NakedVAHLineColor = SerializeBrush.StringToBrush(value); }
		}
	
		[Range(0, 100)]
		[Display(Name = "Naked VAH Line Opacity (%)", GroupName = "5. Plot Configuration", Order = 25)]
		public int NakedVAHLineOpacityPercentage
		{
		    get { return (int)(NakedVAHLineOpacity * 100); }
		    set { NakedVAHLineOpacity = value / 100.0; }
		}
	
		[Browsable(false)]
		public double NakedVAHLineOpacity { get; set; }
	
		[Range(1, 10)]
		[Display(Name = "Naked VAH Line Width", GroupName = "5. Plot Configuration", Order = 26)]
		public float NakedVAHLineWidth { get; set; }
	
		[Display(Name = "Naked VAH Line Style", GroupName = "5. Plot Configuration", Order = 27)]
		public SimpleLineStyle NakedVAHLineStyle { get; set; }

		// Value Area Low properties
		[XmlIgnore]
		[Display(Name = "Value Area Low Line Color", GroupName = "5. Plot Configuration", Order = 30)]
		public Brush VALLineColor { get; set; }
	
		[Browsable(false)]
		public string VALLineColorSerializable
		{
		    get { return SerializeBrush.BrushToString(VALLineColor); }
		    set { VALLineColor = SerializeBrush.StringToBrush(value); }
		}
	
		[Range(0, 100)]
		[Display(Name = "Value Area Low Line Opacity (%)", GroupName = "5. Plot Configuration", Order = 31)]
		public int VALLineOpacityPercentage
		{
		    get { return (int)(VALLineOpacity * 100); }
		    set { VALLineOpacity = value / 100.0; }
		}
	
		[Browsable(false)]
		public double VALLineOpacity { get; set; }
	
		[Range(1, 10)]
		[Display(Name = "Value Area Low Line Width", GroupName = "5. Plot Configuration", Order = 32)]
		public float VALLineWidth { get; set; }
	
		[Display(Name = "Value Area Low Line Style", GroupName = "5. Plot Configuration", Order = 33)]
		public SimpleLineStyle VALLineStyle { get; set; }
		
		[XmlIgnore]
		[Display(Name = "Naked VAL Line Color", GroupName = "5. Plot Configuration", Order = 34)]
		public Brush NakedVALLineColor { get; set; }
	
		[Browsable(false)]
		public string NakedVALLineColorSerializable
		{
		    get { return SerializeBrush.BrushToString(NakedVALLineColor); }
		    set { NakedVALLineColor = SerializeBrush.StringToBrush(value); }
		}
	
		[Range(0, 100)]
		[Display(Name = "Naked VAL Line Opacity (%)", GroupName = "5. Plot Configuration", Order = 35)]
		public int NakedVALLineOpacityPercentage
		{
		    get { return (int)(NakedVALLineOpacity * 100); }
		    set { NakedVALLineOpacity = value / 100.0; }
		}
	
		[Browsable(false)]
		public double NakedVALLineOpacity { get; set; }
	
		[Range(1, 10)]
		[Display(Name = "Naked VAL Line Width", GroupName = "5. Plot Configuration", Order = 36)]
		public float NakedVALLineWidth { get; set; }
	
		[Display(Name = "Naked VAL Line Style", GroupName = "5. Plot Configuration", Order = 37)]
		public SimpleLineStyle NakedVALLineStyle { get; set; }
	
	
		[Range(1, 100)]
		[Display(Name = "Value Area Calculation (%)", GroupName = "3. Parameters", Order = 0)]
		public int ValueAreaPercentage { get; set; }
		
		/// <summary>
		/// Marked NinjaScriptProperty, so the trading hours template is part of the indicator's
		/// identity.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name = "Trading Hours", GroupName = "3. Parameters", Order = 1)]
		[TypeConverter(typeof(TradingHoursDataConverter))]
		public string TradingHoursString
		{
			get { return tradingHours != null ? tradingHours.ToString() : TradingHours.UseInstrumentSettings; }
			set
			{
				// UseInstrumentSettings is mapped to the instrument's own hours when Bars already
				// exists. Otherwise the template stays unresolved, and DataLoaded maps it.
				tradingHours = TradingHours.Get(value);
				if (Bars != null)
				{
					if (value == TradingHours.UseInstrumentSettings)
						tradingHours = Instrument.MasterInstrument.TradingHours;
				}
			}
		}
	    
	    [Display(Name = "Enable VPOC (Volume Point of Control)", GroupName = "2. Enable/Disable Levels", Order = 3)]
	    public bool EnableVPOC { get; set; }
	
		[Display(Name = "Enable Developing VPOC", GroupName = "2. Enable/Disable Levels", Order = 4)]
		public bool DevelopingVPOC { get; set; }
	
	    [Display(Name = "Enable Value Area", GroupName = "2. Enable/Disable Levels", Order = 5)]
	    public bool EnableValueArea { get; set; }
	    
		[Display(Name = "Display Value Area High/Low Lines", GroupName = "2. Enable/Disable Levels", Order = 6)]
		public bool DisplayVAHLines { get; set; }
	
		[Display(Name = "Display Naked VPOC", GroupName = "2. Enable/Disable Levels", Order = 7)]
		public bool DisplayNakedVPOC { get; set; }
	
		[Display(Name = "Display Naked Value Area Lines", GroupName = "2. Enable/Disable Levels", Order = 8)]
		public bool DisplayNakedValueArea { get; set; }
	    
		[Display(Name = "Display Current Session Price Labels", GroupName = "4. Price Labels", Order = 1)]
		public bool DisplayCurrentSessionLabels { get; set; }
	    
	    // Properties for naked level labels
		[Display(Name = "Display Naked VPOC Price Label", GroupName = "4. Price Labels", Order = 2)]
		public bool DisplayNakedVPOCLabel { get; set; }
	
		[Display(Name = "Display Naked VAH/VAL Price Labels", GroupName = "4. Price Labels", Order = 3)]
		public bool DisplayNakedVALabels { get; set; }
	    
	    [XmlIgnore]
		[Display(Name = "Naked Level Label Font", GroupName = "4. Price Labels", Order = 11)]
		public NinjaTrader.Gui.Tools.SimpleFont NakedLevelLabelFont { get; set; }
	    
	    [XmlIgnore]
		[Display(Name = "Current Session Label Font", GroupName = "4. Price Labels", Order = 12)]
		public NinjaTrader.Gui.Tools.SimpleFont CurrentSessionLabelFont { get; set; }
		
		[Display(Name = "Profile Display Side", GroupName = "1. Display", Order = 8)]
		public ProfileDisplaySideOption ProfileDisplaySide { get; set; }
		
		[Range(1, 10)]
		[Display(Name = "Scale Factor", GroupName = "1. Display", Order = 9)]
		public double ScaleFactor { get; set; } // Display scale factor
		#endregion
	}
}
