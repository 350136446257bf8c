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
        public static T LogToNLog<T>(this T builder, LogEventLevel level = LogEventLevel.Warning, params string[] areas) where T : AppBuilderBase<T>, new() 
        {
            global::Avalonia.Logging.Logger.Sink = new NLogSink(Locator.Current.GetService<NLog.ILogger>(), areas);
            return builder;
        }
    }

    internal class NLogSink : ILogSink
    {
        private readonly IList<string> m_areas;
        private readonly NLog.ILogger m_logger;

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

        
        public bool IsEnabled(LogEventLevel level, string area)
        {
            return m_logger.IsEnabled(NLog.LogLevel.FromString(level.ToString())) && (m_areas?.Contains(area) ?? true);
        }

        
        public void Log(LogEventLevel level, string area, object source, string messageTemplate)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(NLog.LogLevel.FromString(level.ToString()), messageTemplate);
            }
        }

        
        public void Log<T0>(LogEventLevel level, string area, object source, string messageTemplate, T0 propertyValue0)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(NLog.LogLevel.FromString(level.ToString()), messageTemplate, propertyValue0);
            }
        }

        
        public void Log<T0, T1>(LogEventLevel level, string area, object source, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(NLog.LogLevel.FromString(level.ToString()), messageTemplate, propertyValue0, propertyValue1);
            }
        }

        
        public void Log<T0, T1, T2>(LogEventLevel level, string area, object source, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(NLog.LogLevel.FromString(level.ToString()), messageTemplate, propertyValue0, propertyValue1, propertyValue2);
            }
        }

        
        public void Log(LogEventLevel level, string area, object source, string messageTemplate, params object[] propertyValues)
        {
            if (IsEnabled(level, area))
            {
                m_logger.Log(NLog.LogLevel.FromString(level.ToString()), messageTemplate, propertyValues);
            }
        }
    }
}
