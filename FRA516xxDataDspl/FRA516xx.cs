/*
 * Talks to an FRA51600-family analyzer through a DeviceInterface by sending text queries and
 * parsing the replies. The outer class hands out a controller once checkLocked has run. The
 * measured-data command first drains the output queue, then reads the sweep data, the
 * identification and the setup parameters, and wraps them in a MeasuredData with fixed trace
 * colours. Reading the data switches the instrument's active trace and format and restores them
 * afterwards, so the queries must run in the order shown. The status command reads a smaller set
 * of settings, and the controller passes command strings through, using the command text to decide
 * whether to read a reply.
 */
using System;
using System.Drawing;

using GraphLib;

namespace Graph
{
    // FRA516xx is class of port of FRA51600, that give api of FRA51600.
    public class FRA516xx : FRABase
    {
        private const int bufferSize = 4096;

        // FRA51600 class has GraphLib.DeviceInterface object to execute command.
        public FRA516xx(GraphLib.DeviceInterface device)
            : base(device)
        {
        }

        // getController is factory method to create controller
        public override FRABase.ControllerBase getController()
        {
            // Checked before the controller is created, so the lock condition applies when a
            // controller is requested rather than later when it is used.
            checkLocked();
            return new FRA516xx.Controller516xx(this);
        }

        // GetMeasuredDataCommand is a command that gets measured data from instrument
        public class GetMeasuredDataCommand516xx : FRABase.GetMeasuredDataCommandBase
        {
            public GetMeasuredDataCommand516xx(FRA516xx fra, int tagNo)
                : base(fra, tagNo)
            {
            }

            /// <summary>
            /// Turns an instrument range code into the range value stored for each channel; codes 1
            /// to 10 step down from 600 to 0.03 in alternating 3x and 3.33x steps, e.g. code 4
            /// gives 30.0.
            /// </summary>
            public double RangeCodeMap(int code)
            {
                switch (code)
                {
                    case 1: return 600.0;
                    case 2: return 300.0;
                    case 3: return 100.0;
                    case 4: return 30.0;
                    case 5: return 10.0;
                    case 6: return 3.0;
                    case 7: return 1.0;
                    case 8: return 0.3;
                    case 9: return 0.1;
                    case 10: return 0.03;
                }
                // Any code outside 1 to 10, including 0 and negative codes, maps to 0.0 instead of
                // raising an error, so an unexpected reply quietly becomes a zero range.
                return 0.0;

            }

            // execute is method to get data from instrument
            public override MeasuredData execute()
            {
                this.fra.checkLocked();

                // Called before any query so that leftover output cannot come ahead of the replies
                // read below.
                device.readOutputQueue();
                string tagNo = "1";

                notify("Reading headers", 0.0f);
                // Sweep data is read before the header and parameters; getContent switches the
                // active trace and restores it, so the later queries find the instrument back on
                // its original trace setting.
                MeasuredDataContent content = getContent(tagNo);

                // Trace styling is fixed here, red and blue with both numeric settings 1, whatever
                // data was read.
                TraceSetting traceSetting
                    = new TraceSetting(true, Color.Red, 1, Color.Blue, 1);

                MeasuredData data = new MeasuredData(content, new AxisSetFGdBP(),
                                                     traceSetting);
                data.Header = getHeader();
                data.Parameter = getParameter("0");
                // Marks the data as read from the instrument rather than loaded from a file.
                data.Filename = "(device)";

                return data;
            }

            // getHeader gets header information from instrument
            protected override MeasuredDataHeader getHeader()
            {
                // The *IDN? reply is split on commas. Field 1 becomes the model, the same field
                // getParameter compares with FRA51615. Field 3 with "Ver" removed and field 2 fill
                // the positions the file reader uses for lastId and hardwareVersion, and the
                // firmware field stays empty. A reply with fewer than four fields throws
                // IndexOutOfRangeException.
                string str = device.ReadString("*IDN?");
                string[] idn = str.Split(',');
                return new MeasuredDataHeader(0, 0, idn[1],
                                              idn[3].Replace("Ver", ""),
                                              "", idn[2]);
            }

            // getParameter gets parameter information from instrument
            protected override MeasuredDataParameter getParameter(string tagNo)
            {
                notify("Reading parameters", 0.125f);

                // Zero is the DataType value that the file reader treats as raw records, which
                // matches the RawData content built by getContent.
                short dataType = 0;

                // 1. get the number of points measured.
                short dataNum = short.Parse(device.ReadString(":DATA:POINts? MEAS"));

                // 2. get the info of measured mode.
                short analyzerMode = 0;

                // 3. get the timestamp of measured.
                DateTime dateTime = DateTime.Now;
                // The timestamp comes from the PC clock at the moment of reading, not from the
                // instrument.
                short timeStampYear = (short)dateTime.Year;
                short timeStampMonth = (short)dateTime.Month;
                short timeStampDay = (short)dateTime.Day;
                short timeStampHour = (short)dateTime.Hour;
                // These parts are joined without zero padding, so a reading taken at 9:05 ends in
                // ",9:5", whereas the file reader formats it as "09:05".
                short timeStampMinute = (short)dateTime.Minute;

                // 4. get the measured comment.
                string timeStamp = timeStampYear + "." + timeStampMonth + "." + timeStampDay +
                                   "," + timeStampHour + ":" + timeStampMinute;
                // The display text comes back wrapped in double quotes; Trim removes quote
                // characters only at both ends, so "Test 1" in quotes becomes Test 1 and any inner
                // quotes stay.
                string comment
                    = device.ReadString(":DISPlay:TEXT?").Trim(new char[] { '"' });

                // 5. get the measured excitation level
                double excitationLevel
                    = double.Parse(device.ReadString(":SOURce:VOLTage?"));

                // 6. get the measured bias voltage
                double dcBies = double.Parse(device.ReadString(":SOURce:BIAS?"));

                // 7. get the measured source form
                string form = device.ReadString(":SOURce:FUNCtion?");
                short sweepType = 0;
                // The waveform reply must match exactly and case-sensitively: SQU gives 1, TRI
                // gives 2, and any other reply gives 0.
                if (form.Equals("SQU"))
                    sweepType = 1;
                else if (form.Equals("TRI"))
                    sweepType = 2;

                // 8. get the measured frequency range
                double startF
                    = double.Parse(device.ReadString(":SOURce:FREQuency:STARt?"));
                double stopF
                    = double.Parse(device.ReadString(":SOURce:FREQuency:STOP?"));
                // The larger of the two frequencies is stored as startFrequency and the smaller as
                // stopFrequency whatever the sweep direction, e.g. start 10 and stop 100000 give
                // 100000 and 10.
                double startFrequency = Math.Max(startF, stopF);
                double stopFrequency = Math.Min(startF, stopF);

                // 9. get the resolution
                string spacing
                    = device.ReadString(":SOURce:SWEep:SPACing?");
                short spacingValue = 0;
                // Only an exact LIN reply gives 2 and every other spacing gives 0; this value is
                // passed both as the parameter's resolution type and to the steps object.
                if (spacing.Equals("LIN")) spacingValue = 2;
                MeasuredDataParameter.SweepResolution sweepResolution
                    = new MeasuredDataParameter.SweepResolutionSteps(
                          short.Parse(device.ReadString(":SOURce:SWEep:POINts?")),
                          spacingValue);

                // 10. get the target data
                MeasuredDataParameter.IntegralType intergralType = null;
                // The averaging type decides which count query follows: CYCL reads a cycle count
                // parsed as a short, and any other reply reads a time parsed as a double.
                if (device.ReadString(":SENSe:AVERage:TYPe?").Equals("CYCL"))
                {
                    intergralType = new MeasuredDataParameter.IntegralTypeCycle
                        (short.Parse(device.ReadString(":SENSe:AVERage:COUNt? CYCL")));
                }
                else
                {
                    intergralType = new MeasuredDataParameter.IntegralTypeSecond
                        (double.Parse(device.ReadString(":SENSe:AVERage:COUNt? TIM")));
                }

                // 11.-1. get the started dealy
                MeasuredDataParameter.DelayType delayTypeSTT = null;
                // The start delay follows the same pattern as averaging: a cycle count parsed as a
                // short for CYCL, otherwise a time parsed as a double.
                if (device.ReadString(":TRIGger:STTDelay:TYPE?").Equals("CYCL"))
                {
                    delayTypeSTT = new MeasuredDataParameter.DelayTypeCycle
                        (short.Parse(device.ReadString(":TRIGger:STTDelay? CYCL")));
                }
                else
                {
                    delayTypeSTT = new MeasuredDataParameter.DelayTypeSecond
                        (double.Parse(device.ReadString(":TRIGger:STTDelay? TIM")));
                }

                // 11.-2. get the delay value measured
                MeasuredDataParameter.DelayType delayType = null;
                // The ordinary delay is queried separately from the start delay here; the file
                // reader instead copies a single delay setting into both fields.
                if (device.ReadString(":TRIGger:DELay:TYPe?").Equals("CYCL"))
                {
                    delayType = new MeasuredDataParameter.DelayTypeCycle
                        (short.Parse(device.ReadString(":TRIGger:DELay? CYCL")));
                }
                else
                {
                    delayType = new MeasuredDataParameter.DelayTypeSecond
                        (double.Parse(device.ReadString(":TRIGger:DELay? TIM")));
                }

                // 12. get the impedance infomation
                short gainPhaseMeasurement = 1;

                // 13. get the measured current sense
                short currentSense = 0;

                // 14. get the auto integration setting
                int autoIntegral
                    = device.ReadString(":SENSe:AVERage?").Equals("FIX") ? 0 : 1;

                // 15. get the slow sweep (AFC) setting
                int lowSpeedHighDensitySweep
                    = device.ReadString(":SOURce:FREQuency:AFC:STATe?").Equals("0") ? 0 : 1;

                // 16. get the amplitude compression (ALC) setting
                int amplitudeCompression
                    = device.ReadString(":SOURce:VOLTage:ALC?").Equals("0") ? 0 : 1;

                // 17. get the slopecompensation setting
                int slopeCompensation = 0;
                // Slope compensation is queried only when the second *IDN? field is exactly
                // FRA51615, and other models keep 0. Any exception in this block, from the query,
                // the split index or int.Parse, shows an error message and continues with 0
                // instead of aborting the read.
                try
                {
                    string idn = device.ReadString("*IDN?");
                    if (idn.Split(',')[1] == "FRA51615")
                    {
                        slopeCompensation =
                            int.Parse(device.ReadString(":SENSe:CORRection:SLOPe:STATe?"));
                    }
                }
                catch
                {
                    Utility.showErrorMessage("Failed to get instrument model.");
                }

                // 18.1 ch1range
                string[] ch1RangeC = device.ReadString(":SENSe:VOLTage:AC:RANGe?").Split(new char[] { ',' });
                // The range reply holds two comma-separated codes, CH1 first and CH2 second, e.g.
                // "4,6" gives 30.0 and 3.0; a reply with only one field throws
                // IndexOutOfRangeException.
                double ch1RangeV = RangeCodeMap(int.Parse(ch1RangeC[0]));
                double ch2RangeV = RangeCodeMap(int.Parse(ch1RangeC[1]));

                // 18.2 biastcrim
                int biasTrimStatus
                    = device.ReadString(":ROUTe:BIAS:TERMinals?").Equals("FRON") ? 0 : 1;

                // parameter object have all parameter included in above.
                return new MeasuredDataParameter(dataType, dataNum, analyzerMode, timeStamp,
                                                 comment, excitationLevel, dcBies, sweepType,
                                                 startFrequency, stopFrequency,
                                                 spacingValue, sweepResolution,
                                                 intergralType, delayTypeSTT, delayType,
                                                 gainPhaseMeasurement, currentSense,
                                                 autoIntegral, lowSpeedHighDensitySweep, amplitudeCompression,
                                                 slopeCompensation, ch1RangeV, ch2RangeV,
                                                 biasTrimStatus);
            }

            // getContent gets contents(impedance, gain, phaes) from instrument
            protected override MeasuredDataContent getContent(string tagNo)
            {
                // Makes three passes over the same points: trace CH1 for frequency and amplitude,
                // trace CH2 for amplitude, and trace CH1B in phase format for phase, each read in
                // chunks of up to 100 points.
                notify("Reading data on CH1", 0.25f);

                // 1. 読み取る点数を取得する
                int dataNum
                    = int.Parse(device.ReadString(":DATA:POINts? MEAS"));

                // デバイスを既定の状態に戻す時に使用する
                string currentTraceName
                    = device.ReadString(":CALCulate:MATH:NAME?");
                // Saved together with the trace name so both can be written back once reading
                // ends; the name is trimmed on restore, but the format is sent back exactly as it
                // was returned.
                string currentTraceFormat
                    = device.ReadString(":CALCulate:FORMat?");

                // 2. それぞれのデータを取る
                double[] frequency = new double[dataNum];
                double[] ch1Amplitude = new double[dataNum];
                double[] ch1Phase = new double[dataNum];
                double[] ch2Amplitude = new double[dataNum];

                // The selected trace and format decide what :DATA? returns; each point comes back
                // as three comma-separated fields, and this pass uses the first two.
                device.SendString(":CALCulate:MATH:NAME CH1");
                device.SendString(":CALC:FORM FREQ,MLIN,NONE");

                int start = 0;
                int end = dataNum;
                // Each query reads at most 100 points from offset j*100; e.g. dataNum 250 gives
                // the queries (0,100), (100,100) and (200,50). With dataNum 0 the loop body never
                // runs.
                for (int j = start; j * 100 < end; j++)
                {
                    // The count for this chunk is the smaller of 100 and the number of points
                    // still unread.
                    int dnum = (end - (j * 100) >= 100) ? 100 : end - (j * 100);
                    string[] measureResult
                        = device.ReadString(String.
                        Format(":DATA? MEAS,{0},{1}", j * 100, dnum)).Split(new char[] { ',' });

                    for (int i = 0; i < dnum; i++)
                    {
                        // Each point takes three fields, so point i of the chunk starts at field
                        // 3*i; field 0 is the frequency and field 1 the linear magnitude. A short
                        // reply throws IndexOutOfRangeException.
                        frequency[j * 100 + i]
                            = double.Parse(measureResult[3 * i]);
                        ch1Amplitude[j * 100 + i]
                            = double.Parse(measureResult[3 * i + 1]);
                    }
                }

                notify("Reading data on CH2", 0.5f);
                // The frequencies from the CH1 pass are kept; this pass reads only field 1 for CH2
                // and relies on the points coming back in the same order.
                device.SendString(":CALCulate:MATH:NAME CH2");
                device.SendString(":CALC:FORM FREQ,MLIN,NONE");

                start = 0;
                end = dataNum;
                for (int j = start; j * 100 < end; j++)
                {
                    int dnum = (end - (j * 100) >= 100) ? 100 : (end - (j * 100));
                    string[] measureResult
                        = device.ReadString(String.
                        Format(":DATA? MEAS,{0},{1}", j * 100, dnum)).Split(new char[] { ',' });
                    for (int i = 0; i < dnum; i++)
                    {
                        ch2Amplitude[j * 100 + i]
                            = double.Parse(measureResult[3 * i + 1]);
                    }
                }

                notify("Reading data on Phase", 0.75f);
                // In phase format the phase is in the third field of each point, and that is the
                // only field read here.
                device.SendString(":CALCulate:MATH:NAME CH1B");
                device.SendString(":CALC:FORM FREQ,MLIN,PHAS");

                start = 0;
                end = dataNum;
                for (int j = start; j * 100 < end; j++)
                {
                    int dnum = (end - (j * 100) >= 100) ? 100 : (end - (j * 100));
                    string[] measureResult
                        = device.ReadString(
                          String.Format(":DATA? MEAS,{0},{1}", j * 100, dnum)).Split(new char[] { ',' });
                    for (int i = 0; i < dnum; i++)
                    {
                        ch1Phase[j * 100 + i]
                            = double.Parse(measureResult[3 * i + 2]);
                    }
                }

                // 3. data object for pack raw data.
                MeasuredDataContent.RawData[] data
                    = new MeasuredDataContent.RawData[dataNum];

                // 4. pack raw data
                for (int i = 0; i < dataNum; i++)
                {
                    // For data read from the device the fifth value is always 0.0.
                    data[i] = new MeasuredDataContent.RawData(frequency[i],
                                                              ch1Amplitude[i],
                                                              ch1Phase[i],
                                                              ch2Amplitude[i],
                                                              0.0);
                }

                // 5. restore status
                device.SendString(":CALCulate:MATH:NAME " + currentTraceName.Trim());
                // Reached only when every read above has succeeded.
                device.SendString(":CALCulate:Format " + currentTraceFormat);

                notify("", 1.0f);
                // 5. return data object.
                return new MeasuredDataContentRaw(data);
            }
        }


        /// <summary>
        /// Reads the current sweep setup into a Status object, going through fra's readString and
        /// sendString rather than using the device directly.
        /// </summary>
        public class GetStatusCommand516xx : FRABase.GetStatusCommandBase
        {
            public GetStatusCommand516xx(FRA516xx fra516xx)
                : base(fra516xx)
            {
            }

            public override FRABase.Status execute()
            {
                this.fra.checkLocked();
                try
                {
                    // 1. get frequency range
                    notify("Reading parameters 1 of 4", 0.000f);
                    // Pending output is drained and *CLS clears the status registers before the
                    // first query is sent.
                    fra.readOutputQueue();
                    fra.sendString("*CLS");
                    double startF = double.
                                 Parse(fra.readString(":SOURce:FREQuency:STARt?"));
                    double stopF = double.
                        Parse(fra.readString(":SOURce:FREQuency:STOP?"));

                    // The same ordering rule as getParameter applies: the larger frequency becomes
                    // the start frequency.
                    double startFrequency = Math.Max(startF, stopF);
                    double stopFrequency = Math.Min(startF, stopF);

                    // 2. get resolition
                    notify("Reading parameters 2 of 4", 1.0f / 6.0f);
                    string spacing = fra.readString(":SOURce:SWEep:SPACing?");
                    int resolutionType = 0;
                    // The reply is trimmed of spaces and line breaks before the comparison, so
                    // "LOG" followed by a newline still gives 1; any other reply, including LIN,
                    // gives 0. This encoding differs from getParameter, where LIN gives 2.
                    if (spacing.Trim(new char[] { ' ', '\r', '\n' }).Equals("LOG"))
                        resolutionType = 1;

                    int resolution = int.Parse(fra.readString(":SOURce:SWEep:POINts?"));
                    // 3. get excitation level and bies
                    notify("Reading parameters 3 of 4", 2.0f / 6.0f);
                    double excitationLevel = double.
                                             Parse(fra.readString(":SOURce:VOLTage?"));
                    double bies = double.
                                  Parse(fra.readString(":SOURce:BIAS?"));

                    // 4. get output setting
                    notify("Reading parameters 4 of 4", 3.0f / 6.0f);
                    string output = fra.readString(":OUTPut?");
                    int frontOutput = 0;
                    // Output state by reply prefix: a reply starting with ON gives 2, one starting
                    // with AC gives 1, and anything else gives 0.
                    if (output.StartsWith("ON"))
                        frontOutput = 2;
                    else if (output.StartsWith("AC"))
                        frontOutput = 1;

                    // 5. check whether sweeping now
                    int sweepState = int.
                                     Parse(fra.readString(":STATus:OPERation:CONDition?"));
                    int isSweeping = 0;
                    // Bit 1 (value 2) of the operation condition register marks a sweep in
                    // progress; e.g. a reply of 3 gives 3 & 2 = 2, so isSweeping is 1.
                    if ((sweepState & 0x0002) != 0) isSweeping = 1;
                    else isSweeping = 0;

                    return new Status(startFrequency, stopFrequency,
                                      resolutionType, resolution,
                                      excitationLevel, bies,
                                      frontOutput, isSweeping);

                }
                catch
                {
                    // Every failure, whether a parse error or a device error, is replaced by this
                    // generic exception, and the original exception is not attached.
                    throw new Exception("Failed to get status.");
                }
            }
        }

        // Controllerは、操作部からソフトウェアを操作して、コマンドを送る
        // クラス。receiveメソッドは、（コマンド、応答データ）を返す。
        // これは、国際標準の方式ではない。Adaptorクラスが
        // appendMeasureParameter(Measuredata)を通して、応答データから、
        // MeasuredDataクラスを生成することで、（コマンド、MeasureData）に
        // 変形している。（コマンド、応答データ）は、ソフトウェアの操作部から
        // 送り出すにはやりにくい。（コマンド、MeasureData）を送り出したい。
        public class Controller516xx : FRABase.ControllerBase
        {

            public Controller516xx(FRA516xx fra516xx)
                : base(fra516xx)
            {
            }


            public override void sendCommand(string str)
            {
                // The string goes to the device unchanged and no reply is read.
                device.SendString(str);
            }

            public override string getResponse(string str)
            {

                string retStr = "";

                // Only the first space-separated token decides. ":DATA:POINts? MEAS" is a query
                // because ":DATA:POINts?" ends with '?', so its reply is read and returned. "*RST"
                // is only sent, and an empty string is returned.
                if (str.Split(' ')[0].EndsWith("?"))
                {
                    retStr = device.ReadString(str);
                }
                else
                {
                    device.SendString(str);
                }
                return retStr;
            }

        }

    }
}
