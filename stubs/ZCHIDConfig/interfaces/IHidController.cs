// Stand-in for the reader maker's library ZCHIDConfig: the controller interface.
namespace ZCHIDConfig.interfaces
{
    using System;
    using System.Collections.Generic;
    using ZCHIDConfig.commands;

    public interface IHidController
    {
        /// <summary>Raised on the worker thread when the command queue has run empty.</summary>
        event EventHandler CommandsFinished;

        HidDevice Device { get; }

        /// <summary>Finds a reader with one of the controller's vendor and product ids.</summary>
        bool Open();

        void Add(HIDConfigCommand command);

        void AddRange(IEnumerable<HIDConfigCommand> commands);
    }
}
