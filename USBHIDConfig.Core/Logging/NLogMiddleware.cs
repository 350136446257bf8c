namespace USBHIDConfig.Core.Logging
{
    using System;
    using System.Linq;
    using Autofac;
    using Autofac.Core;
    using Autofac.Core.Resolving.Pipeline;
    using NLog;

    /// <summary>
    /// Resolve-pipeline middleware: each constructor parameter of NLog's <see cref="ILogger"/>
    /// gets a logger named after the type being built.
    /// </summary>
    public class NLogMiddleware : IResolveMiddleware
    {
        /// <summary>
        /// Runs while the constructor's parameters are being chosen, so the appended logger
        /// parameter is still taken into account.
        /// </summary>
        public PipelinePhase Phase => PipelinePhase.ParameterSelection;

        public void Execute(ResolveRequestContext context, Action<ResolveRequestContext> next)
        {
            // The concrete type being built, so each class gets a logger under its own full name.
            var type = context.Registration.Activator.LimitType;
            var logger = new ResolvedParameter(
                (p, _) => p.ParameterType == typeof(ILogger),
                (_, _) => LogManager.GetLogger(type.FullName));
            // The logger is only created when a constructor actually asks for an ILogger.
            context.ChangeParameters(context.Parameters.Append(logger));
            next(context);
        }
    }
}
