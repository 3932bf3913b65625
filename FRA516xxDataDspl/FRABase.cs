using System;

using GraphLib;

namespace Graph
{
    // FRABase is the base class of ports of FRA, that give api of FRA through GraphLib.DeviceInterface.
    public abstract class FRABase : IDisposable
    {
        // device to execute command.
        protected DeviceInterface device;

        // locked is true while a controller of this FRA is open.
        private bool locked = false;

        /// <summary>
        /// The device is stored without a null check, and every helper and Dispose call into it.
        /// </summary>
        public FRABase(DeviceInterface device)
        {
            this.device = device;
        }

        // getController is factory method to create controller
        public abstract ControllerBase getController();

        // checkLocked throws exception while a controller of this FRA is open.
        public void checkLocked()
        {
            // Only a controller's constructor and Dispose change the flag.
            if (locked)
                throw new InvalidOperationException("FRA is locked by a controller.");
        }

        public void readOutputQueue()
        {
            device.readOutputQueue();
        }

        public void sendString(string str)
        {
            device.SendString(str);
        }

        public string readString(string str)
        {
            return device.ReadString(str);
        }

        /// <summary>
        /// This closes the shared device. Controllers and commands built from this FRA hold the
        /// same device, so they can no longer use it afterwards.
        /// </summary>
        public void Dispose()
        {
            device.Close();
        }

        // Status is the setting and the state of FRA.
        public class Status
        {
            /// <summary>
            /// Values are set only in the constructor, so a Status is a fixed snapshot of one
            /// reading.
            /// </summary>
            private double startFrequency;
            private double stopFrequency;
            private int resolutionType;
            private int resolution;
            private double excitationLevel;
            private double bias;
            private int frontOutput;
            private int isSweeping;

            public Status(double startFrequency, double stopFrequency,
                          int resolutionType, int resolution,
                          double excitationLevel, double bias,
                          int frontOutput, int isSweeping)
            {
                this.startFrequency = startFrequency;
                this.stopFrequency = stopFrequency;
                this.resolutionType = resolutionType;
                this.resolution = resolution;
                this.excitationLevel = excitationLevel;
                this.bias = bias;
                this.frontOutput = frontOutput;
                this.isSweeping = isSweeping;
            }

            public double StartFrequency { get { return startFrequency; } }
            public double StopFrequency { get { return stopFrequency; } }
            // 1: LOG, 0: LIN
            public int ResolutionType { get { return resolutionType; } }
            public int Resolution { get { return resolution; } }
            public double ExcitationLevel { get { return excitationLevel; } }
            public double Bias { get { return bias; } }
            // 0: OFF, 1: AC, 2: ON
            public int FrontOutput { get { return frontOutput; } }
            // 1: sweeping
            public int IsSweeping { get { return isSweeping; } }
        }

        // ControllerBase sends commands to FRA. It locks the FRA until it is disposed.
        public abstract class ControllerBase : DeviceController, IDisposable
        {
            protected FRABase fra;
            protected DeviceInterface device;

            public ControllerBase(FRABase fra)
            {
                this.fra = fra;
                // The controller sends through the FRA's own device rather than opening its own
                // connection.
                this.device = fra.device;
                // The lock is a single flag with no count. Disposing any controller clears it,
                // even if another controller is still open.
                fra.locked = true;
            }

            public abstract void sendCommand(string str);
            public abstract string getResponse(string str);

            public void Dispose()
            {
                // Only the lock is released. The device stays open until the FRA itself is
                // disposed.
                fra.locked = false;
            }
        }

        // GetMeasuredDataCommandBase is a command that gets measured data from FRA.
        public abstract class GetMeasuredDataCommandBase : ProgressiveCommand<MeasuredData>
        {
            protected FRABase fra;
            protected DeviceInterface device;
            protected int tagNo;

            public GetMeasuredDataCommandBase(FRABase fra, int tagNo)
            {
                this.fra = fra;
                // Commands read through the FRA's device and do not take the lock.
                this.device = fra.device;
                this.tagNo = tagNo;
            }

            protected abstract MeasuredDataHeader getHeader();
            protected abstract MeasuredDataParameter getParameter(string tagNo);
            protected abstract MeasuredDataContent getContent(string tagNo);
        }

        // GetStatusCommandBase is a command that gets status of FRA.
        public abstract class GetStatusCommandBase : ProgressiveCommand<Status>
        {
            protected FRABase fra;

            public GetStatusCommandBase(FRABase fra)
            {
                this.fra = fra;
            }
        }
    }
}
