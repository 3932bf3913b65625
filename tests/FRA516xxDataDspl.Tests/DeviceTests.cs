/*
 * Integration tests that run the instrument simulator on a background thread and open it through
 * the device layer with USB and GPIB settings. SimulatorFixture starts one simulator for the test
 * class and publishes its address in FRA_SIMULATOR, the variable the bus connection reads. Each
 * test starts the application through TestData.start and takes the data and device factories from
 * the returned table. The tests cover sweep readout, status and remote-control queries,
 * output-queue handling, failure with no instrument, and saving the connection setting.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Graph;
using GraphLib;
using Xunit;

namespace FRA516xxDataDspl.Tests
{
    /// <summary>
    /// The simulated instrument on a free port, reached through FRA_SIMULATOR.
    /// </summary>
    public class SimulatorFixture
    {
        public SimulatorFixture()
        {
            // Port 0 lets the simulator take a free port, which is read back through
            // simulator.Port.
            FraSimulator.Simulator simulator = new FraSimulator.Simulator(0, "FRA51602");
            Thread thread = new Thread(simulator.run);
            // A background thread, so the simulator does not keep the test process alive after the
            // tests end.
            thread.IsBackground = true;
            thread.Start();
            // The variable is set process-wide, so every test in the class and every bus
            // connection sees this address.
            Environment.SetEnvironmentVariable("FRA_SIMULATOR", "127.0.0.1:" + simulator.Port);
        }
    }

    public class DeviceTests : IClassFixture<SimulatorFixture>
    {
        private ParentForm main;
        private MeasuredDataFactory dataFactory;
        private DeviceFactory deviceFactory;

        public DeviceTests(SimulatorFixture simulator)
        {
            Hashtable table;
            // The returned table holds the objects built at start-up, keyed by name.
            main = TestData.start(out table);
            dataFactory = (MeasuredDataFactory)table["dataFactory"];
            deviceFactory = (DeviceFactory)table["deviceFactory"];
        }

        /// <summary>
        /// Builds a new setting that changes only the interface and the GPIB address and copies
        /// every other field from the current setting.
        /// </summary>
        private void use(eFraIf fraIf, int gpibAddress)
        {
            DeviceSetting s = deviceFactory.Setting;
            deviceFactory.Setting = new DeviceSetting(s.model, fraIf, s.delimiter, s.usbSerialNo, gpibAddress,
                s.rs232ComPort, s.rs232Handshake, s.rs232BaudRate, s.lanIpAdr);
        }

        /// <summary>
        /// Checks the simulated sweep. On 51 log points over four decades there are 12.5 intervals
        /// per decade, so point 25 is two decades above 10 Hz, that is 1 kHz, where the phase must
        /// be -45 degrees.
        /// </summary>
        private static void assertLowPass(MeasuredData data)
        {
            Assert.Equal(51, data.Content.Count);
            Assert.Equal(10, data.Content[0].Frequency, 6);
            Assert.Equal(100000, data.Content[50].Frequency, 6);
            Assert.Equal(1, data.Content[0].Gain, 3);
            Assert.Equal(0.01, data.Content[50].Gain, 3);
            Assert.True(data.Content[30].Gain < data.Content[20].Gain);
            Assert.Equal(-45, data.Content[25].Phase, 6);     // 1 kHz, the cut-off
        }

        [Fact]
        public void OpenFromDeviceOverUsbReadsTheCircuit()
        {
            // Opens the device with the start-up interface setting, which this test treats as USB.
            MeasuredData data = dataFactory.fromDevice(deviceFactory.open(), 0, deviceFactory.Setting.model);
            assertLowPass(data);
            Assert.Equal("FRA51602", data.Header.ProductName);
            Assert.Equal("(device)", data.Filename);
            // The sweep text is the point count followed by the spacing name.
            Assert.Equal("51Log steps/sweep", data.Parameter.Sweep.ToString());
        }

        [Fact]
        public void OpenFromDeviceOverGpibReadsTheCircuit()
        {
            use(eFraIf.GPIB, 2);
            assertLowPass(dataFactory.fromDevice(deviceFactory.open(), 0, deviceFactory.Setting.model));
        }

        [Fact]
        public void RemoteControlReadsTheStatusAndAnswersQueries()
        {
            using (FRA516xx fra = new FRA516xx(deviceFactory.open()))
            {
                // Start and stop come back as 100 kHz and 10 Hz, so the simulator's sweep runs
                // from high to low.
                FRABase.Status status = main.executeProgrssiveCommand(new FRA516xx.GetStatusCommand516xx(fra));
                Assert.Equal(100000, status.StartFrequency);
                Assert.Equal(10, status.StopFrequency);
                Assert.Equal(1, status.ResolutionType);
                Assert.Equal(51, status.Resolution);
                Assert.Equal(0, status.FrontOutput);
                Assert.Equal(0, status.IsSweeping);

                // While a controller is held, a status read and a second getController both throw
                // InvalidOperationException. Leaving the using block releases the controller, so
                // the status read after it works again.
                using (FRABase.ControllerBase controller = fra.getController())
                {
                    // A command without "?" gets an empty answer, and the query returns the value
                    // just set. The short form ":SOUR:VOLT 1" is accepted too, as the
                    // ExcitationLevel of 1 read later shows.
                    Assert.Equal("", controller.getResponse(":SOURce:VOLTage 2"));
                    Assert.Equal("2", controller.getResponse(":SOURce:VOLTage?"));
                    controller.getResponse(":SOUR:VOLT 1");
                    Assert.Throws<InvalidOperationException>(() => new FRA516xx.GetStatusCommand516xx(fra).execute());
                    Assert.Throws<InvalidOperationException>(() => fra.getController());
                }
                Assert.Equal(1, new FRA516xx.GetStatusCommand516xx(fra).execute().ExcitationLevel);
            }
        }

        [Fact]
        public void ReadOutputQueueDropsAnswersNotReadAndTimesOutWhenEmpty()
        {
            using (DeviceInterface device = deviceFactory.open())
            {
                // The *IDN? answer is left unread, and readOutputQueue must drop it so that the
                // next query gets its own answer. The second readOutputQueue finds nothing queued
                // and must return without throwing.
                device.SendString("*IDN?");
                device.readOutputQueue();
                Assert.Equal("51", device.ReadString(":SOURce:SWEep:POINts?"));
                device.readOutputQueue();
                Assert.Equal("LOG", device.ReadString(":SOURce:SWEep:SPACing?"));
            }
        }

        [Fact]
        public void NoInstrumentAttachedFailsToOpen()
        {
            string address = Environment.GetEnvironmentVariable("FRA_SIMULATOR");
            // Clearing the variable leaves no instrument to find; the finally block restores it
            // for the other tests that share the fixture.
            Environment.SetEnvironmentVariable("FRA_SIMULATOR", null);
            try
            {
                // Assert.Throws demands the exact type, so USB failure must surface as
                // COMException and GPIB failure as a plain Exception.
                Assert.Throws<COMException>(() => deviceFactory.open());
                use(eFraIf.GPIB, 2);
                Assert.Throws<Exception>(() => deviceFactory.open());
            }
            finally
            {
                Environment.SetEnvironmentVariable("FRA_SIMULATOR", address);
            }
        }

        [Fact]
        public void ConnectionSettingOkSavesTheSettingForTheNextStart()
        {
            // The connection form's OK writes device.ini here; the file is deleted afterwards so
            // that later starts fall back to defaults.
            string ini = Application.UserAppDataPath + "\\device.ini";
            use(eFraIf.GPIB, 7);
            try
            {
                using (Form form = new SettingFormFactory516xx().createConnectionSettingForm(deviceFactory))
                {
                    form.Show();
                    // Accepting the form saves GPIB at address 7, and a fresh
                    // InitApplicationCommand then reads it back as the next start would.
                    form.AcceptButton.PerformClick();
                }
                DeviceSetting next = ((DeviceFactory)new InitApplicationCommand().execute()["deviceFactory"]).Setting;
                Assert.Equal(eFraIf.GPIB, next.fraIf);
                Assert.Equal(7, next.gpibAddress);
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
