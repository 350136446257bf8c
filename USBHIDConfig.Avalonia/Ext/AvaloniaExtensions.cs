using System;
using System.Collections.Generic;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Logging;

using NLog;

using Splat;

namespace USBHIDConfig.Avalonia.Ext
{
    /// <summary>
    /// NLog output extension for Avalonia.
    /// </summary>
    public static class LoggingExtensions
    {
        /// <summary>
        /// Helper method used within the original Application Builder for Avalonia.
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="level">Desired log level. Avalonia does not distinguish between Warn and Fatal.</param>
        /// <param name="areas"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static AppBuilder LogToNLog(this AppBuilder builder, LogEventLevel level = LogEventLevel.Warning, params string[] areas)
        {
            // The NLog logger is looked up in Splat's locator when this runs, so the locator must
            // already be set and the container built. Empty areas mean every area is logged.
            global::Avalonia.Logging.Logger.Sink = new NLogSink(Locator.Current.GetService<NLog.ILogger>(), areas) { MinimumLevel = level };
            return builder;
        }
    }

    /// <summary>
    /// Forwards Avalonia's log events to one NLog logger, after filtering them by level and area.
    /// </summary>
    internal class NLogSink : ILogSink
    {
        /// <summary>
        /// Null or empty lets every area through.
        /// </summary>
        private readonly IList<string> m_areas;
        private readonly NLog.ILogger m_logger;

        /// <summary>Avalonia's events below this level are left out.</summary>
        public LogEventLevel MinimumLevel { get; init; }

        /// <summary>
        /// NLog sink constructor.
        /// </summary>
        /// <param name="logger">NLog logger used to log from Avalonia into NLog.</param>
        /// <param name="areas">List of logging areas that should be enabled. If left empty all areas are active.</param>
        public NLogSink(NLog.ILogger logger, IList<string> areas = null)
        {
            this.m_logger = logger;
            this.m_areas = areas;
        }

        /// <summary>Avalonia's level names (Verbose, Information, Warning...) as NLog's.</summary>
        private static NLog.LogLevel ToNLog(LogEventLevel level) => level switch
        {
            LogEventLevel.Verbose => NLog.LogLevel.Trace,
            LogEventLevel.Debug => NLog.LogLevel.Debug,
            LogEventLevel.Information => NLog.LogLevel.Info,
            LogEventLevel.Warning => NLog.LogLevel.Warn,
            LogEventLevel.Error => NLog.LogLevel.Error,
            _ => NLog.LogLevel.Fatal,
        };

        public bool IsEnabled(LogEventLevel level, string area)
        {
            // An event must pass Avalonia's MinimumLevel, NLog's own level for this logger, and
            // the area list. The cheap level comparison comes first.
            return level >= MinimumLevel && m_logger.IsEnabled(ToNLog(level)) && (m_areas == null || m_areas.Count == 0 || m_areas.Contains(area));
        }

        
        /// <summary>
        /// Every overload checks IsEnabled before handing over, so a disabled event is never
        /// formatted. source is not passed on.
        /// </summary>
        public void Log(LogEventLevel level, string area, object source, string messageTemplate)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(ToNLog(level), messageTemplate);
            }
        }

        
        public void Log<T0>(LogEventLevel level, string area, object source, string messageTemplate, T0 propertyValue0)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(ToNLog(level), messageTemplate, propertyValue0);
            }
        }

        
        public void Log<T0, T1>(LogEventLevel level, string area, object source, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(ToNLog(level), messageTemplate, propertyValue0, propertyValue1);
            }
        }

        
        public void Log<T0, T1, T2>(LogEventLevel level, string area, object source, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(ToNLog(level), messageTemplate, propertyValue0, propertyValue1, propertyValue2);
            }
        }

        
        /// <summary>
        /// The template and its values go to NLog unchanged, and NLog fills in the template's
        /// holes.
        /// </summary>
        public void Log(LogEventLevel level, string area, object source, string messageTemplate, params object[] propertyValues)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(ToNLog(level), messageTemplate, propertyValues);
            }
        }
    }
}
