// Stand-in for the reader maker's library ZCHIDConfig: the controller, which sends queued
// commands in order on a worker thread to the stand-in reader (see StandInReader).
namespace ZCHIDConfig
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using ZCHIDConfig.commands;
    using ZCHIDConfig.interfaces;

    public class HIDController : IHidController
    {
        private readonly int[] m_vendorIds;
        private readonly int[] m_productIds;
        private readonly Queue<HIDConfigCommand> m_queue = new();
        private bool m_running;
        private StandInReader m_reader;

        public HIDController(int[] vendorIds, int[] productIds)
        {
            this.m_vendorIds = vendorIds ?? [];
            this.m_productIds = productIds ?? [];
        }

        public event EventHandler CommandsFinished;

        public HidDevice Device => this.m_reader?.Device;

        public bool Open()
        {
            var reader = StandInReader.Connected();
            this.m_reader = reader != null
                && this.m_vendorIds.Contains(reader.Device.VendorID)
                && this.m_productIds.Contains(reader.Device.ProductID) ? reader : null;
            return this.m_reader != null;
        }

        public void Add(HIDConfigCommand command)
        {
            lock (this.m_queue)
            {
                this.m_queue.Enqueue(command);
                if (!this.m_running)
                {
                    this.m_running = true;
                    new Thread(this.Run) { IsBackground = true, Name = "HID" }.Start();
                }
            }
        }

        public void AddRange(IEnumerable<HIDConfigCommand> commands)
        {
            foreach (var command in commands)
            {
                this.Add(command);
            }
        }

        private void Run()
        {
            while (true)
            {
                HIDConfigCommand command;
                lock (this.m_queue)
                {
                    if (this.m_queue.Count == 0)
                    {
                        this.m_running = false;
                        break;
                    }

                    command = this.m_queue.Dequeue();
                }

                if (this.m_reader != null)
                {
                    this.m_reader.Execute(command);
                    command.OnResponse();
                }
            }

            this.CommandsFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
