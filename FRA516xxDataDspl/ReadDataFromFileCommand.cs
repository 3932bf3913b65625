/*
 * Loads a saved measurement from a binary file and returns its header, parameters and data points
 * in a Hashtable under the keys header, parameter and content. execute opens the file read-only
 * and calls three readers in a fixed order on one shared MeasuredDataReader, so each reader must
 * consume exactly its own section for the next one to start in the right place. The parameter
 * block's DataType picks the content layout, raw for 0 and operated otherwise, and DataNum sets
 * how many records are read. Several fields are read only to skip them, and the tagged sub-blocks
 * choose their form from a leading type value.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using GraphLib;


namespace Graph
{
    // this command read data from file
    internal class ReadDataFromFileCommand : Command
    {
        /// <summary>
        /// The path given to the constructor; the file is opened only when execute runs.
        /// </summary>
        private string filename;

        public ReadDataFromFileCommand(string filename)
        {
            this.filename = filename;
        }

        // ReadDataHeader method creates and returns object that indicates header
        // of this instrument's data.
        private MeasuredDataHeader ReadDataHeader(MeasuredDataReader reader)
        {
            // Both leading integers are stored in the header as read; they are not used to find
            // the later sections.
            int size = reader.ReadLong();
            int sizeOfParameter = reader.ReadLong();

            byte[] bytes = reader.ReadBytes(16);
            // Fixed-width ASCII fields are cut at the first NUL, so a 16-byte field holding ABC
            // and then NULs yields "ABC"; a field with no NUL keeps all 16 characters.
            string model = Encoding.ASCII.GetString(bytes, 0, bytes.Length).Split('\0')[0];

            bytes = reader.ReadBytes(8);
            string lastId = Encoding.ASCII.GetString(bytes, 0, bytes.Length).Split('\0')[0];

            bytes = reader.ReadBytes(8);
            string firmwareVersion = Encoding.ASCII.GetString(bytes, 0, bytes.Length).Split('\0')[0];

            // No hardware version is read from the file, so a fixed placeholder text is stored
            // instead.
            string hardwareVersion = "*******";

            return new MeasuredDataHeader(size, sizeOfParameter, model, lastId,
                                          firmwareVersion, hardwareVersion);
        }

        // ReadDataParameter method creates and returns object that has parameters
        // about data such as frequency range, dalay, etc.
        private MeasuredDataParameter ReadDataParameter(MeasuredDataReader reader)
        {
            // The leading integer of the parameter block is read and discarded.
            reader.ReadLong();

            short dataType = reader.ReadShort();
            short dataNum = reader.ReadShort();
            short analyzerMode = reader.ReadShort();
            short timeStampYear = reader.ReadShort();
            short timeStampMonth = reader.ReadShort();
            short timeStampDay = reader.ReadShort();
            short timeStampHour = reader.ReadShort();
            short timeStampMinute = reader.ReadShort();
            // Hour and minute are zero-padded, e.g. 9 and 5 give "09:05" after the date part.
            string timeStamp = String.Format("{0}.{1}.{2},{3:D2}:{4:D2}",
                                             timeStampYear, timeStampMonth, timeStampDay,
                                             timeStampHour, timeStampMinute);

            byte[] buffer = reader.ReadBytes(64);
            int count = buffer.Length;
            // The comment ends at the first NUL byte; if there is none, all 64 bytes are decoded.
            for (int i = 0; i < buffer.Length; i++)
            {
                if (buffer[i] == '\0')
                {
                    count = i;
                    break;
                }
            }
            String comment = Encoding.ASCII.GetString(buffer, 0, count);

            double excitationLevel = reader.ReadDouble();
            double dcBies = reader.ReadDouble();

            short sweepType = reader.ReadShort();
            reader.ReadShort(); //rebundant

            double startFrequency = reader.ReadDouble();
            double stopFrequency = reader.ReadDouble();

            short sweepResolutionType = reader.ReadShort();
            reader.ReadShort(); // rebundant

            // sweepResolutionType decides both how the next bytes are read and the value stored in
            // the parameter: 0 to 2 read a step count and 3 reads a Hertz value.
            MeasuredDataParameter.SweepResolution sweepResolution
                = ReadSweepResolution(sweepResolutionType, reader);

            MeasuredDataParameter.IntegralType integralType
                = ReadIntegralType(reader);

            // Only one delay setting is read. delayType is a new object of the same kind and value
            // as the start delay, so the two fields match for file data.
            MeasuredDataParameter.DelayType startDelayType
                = ReadDelayType(reader);
            MeasuredDataParameter.DelayType delayType = null;
            if (startDelayType.GetType().Equals(typeof(MeasuredDataParameter.DelayTypeCycle)))
            {
                delayType = new MeasuredDataParameter.DelayTypeCycle
                (((MeasuredDataParameter.DelayTypeCycle)startDelayType).DelayCycle);
            }
            else
            {
                delayType = new MeasuredDataParameter.DelayTypeSecond
                (((MeasuredDataParameter.DelayTypeSecond)startDelayType).DelayTime);
            }

            short gainPhaseMeasurement = reader.ReadShort();
            short currentSense = reader.ReadShort();

            int autoIntegral = reader.ReadLong();
            int lowSpeedHighDensitySweep = reader.ReadLong();
            int amplitudeCompression = reader.ReadLong();

            // These settings are not read from the file and are set to zero.
            int slopeCompStatus = 0;
            double ch1RangeV = 0.0;
            double ch2RangeV = 0.0;
            int biasTrimStatus = 0;

            // dataNum here also sets how many content records execute goes on to read.
            return new MeasuredDataParameter(dataType, dataNum, analyzerMode, timeStamp,
                                             comment, excitationLevel, dcBies, sweepType,
                                             startFrequency, stopFrequency,
                                             sweepResolutionType, sweepResolution,
                                             integralType, startDelayType, delayType,
                                             gainPhaseMeasurement, currentSense,
                                             autoIntegral, lowSpeedHighDensitySweep, amplitudeCompression,
                                             slopeCompStatus, ch1RangeV, ch2RangeV,
                                             biasTrimStatus);
        }

        // ReadDelayType reads delayType from stream.
        private MeasuredDataParameter.DelayType ReadDelayType(MeasuredDataReader reader)
        {
            // Layout: a type short and a skipped short, then either a short cycle count followed
            // by three skipped shorts (type 0) or a double time (type 1). Any other type returns
            // null and reads nothing more.
            short type = reader.ReadShort();
            reader.ReadShort(); // rebundant
            if (type == 0)
            {
                short term = reader.ReadShort();
                reader.ReadShorts(3); // rebundant
                return new MeasuredDataParameter.DelayTypeCycle(term);
            }
            else if (type == 1)
            {
                double term = reader.ReadDouble();
                return new MeasuredDataParameter.DelayTypeSecond(term);
            }
            return null;
        }

        // ReadIntegrarlType reads intergralType from stream.
        private MeasuredDataParameter.IntegralType ReadIntegralType(MeasuredDataReader reader)
        {
            // Uses the same tagged layout as ReadDelayType: type 0 reads a short cycle count, type
            // 1 reads a double time, and any other type returns null.
            short type = reader.ReadShort();
            reader.ReadShort(); // rebundant
            if (type == 0)
            {
                short term = reader.ReadShort();
                reader.ReadShorts(3); // rebundant
                return new MeasuredDataParameter.IntegralTypeCycle(term);
            }
            else if (type == 1)
            {
                double term = reader.ReadDouble();
                return new MeasuredDataParameter.IntegralTypeSecond(term);
            }
            return null;
        }

        // ReadSweepResolution reads sweepResolution from stream.
        private MeasuredDataParameter.SweepResolution
            ReadSweepResolution(int sweepType, MeasuredDataReader reader)
        {
            // Types 0, 1 and 2 share the step form: they read a short point count, skip three
            // shorts and keep the type in the object. Type 3 reads a double instead, and any other
            // value returns null without reading.
            if (sweepType == 0 || sweepType == 1 || sweepType == 2)
            {
                short points = reader.ReadShort();
                reader.ReadShorts(3);  // rebundant
                return new MeasuredDataParameter.SweepResolutionSteps(points, sweepType);
            }
            else if (sweepType == 3)
            {
                double hertz = reader.ReadDouble();
                return new MeasuredDataParameter.SweepResolutionHertz(hertz);
            }
            return null;
        }

        // ReadDataContent method creates and returns MeasuredDataContent objct from stream.
        private MeasuredDataContent ReadDataContent(bool rawData, int dataNum, MeasuredDataReader reader)
        {
            // One record is read before the loop and then overwritten, so the first record in the
            // file is skipped; e.g. dataNum 3 reads four records and keeps the last three.
            if (rawData)
            {
                MeasuredDataContent.RawData[] measuredData = new MeasuredDataContent.RawData[dataNum];
                double frequency = reader.ReadDouble();

                float real1 = reader.ReadFloat();
                float imaginary1 = reader.ReadFloat();
                float real2 = reader.ReadFloat();
                double phase = reader.ReadDouble();

                // Each raw record is read as a double frequency, three floats and a double phase,
                // in that order.
                for (int i = 0; i < dataNum; i++)
                {
                    frequency = reader.ReadDouble();

                    real1 = reader.ReadFloat();
                    imaginary1 = reader.ReadFloat();
                    real2 = reader.ReadFloat();

                    phase = reader.ReadDouble();
                    measuredData[i] = new MeasuredDataContent.RawData(frequency,
                                                                      real1, imaginary1, real2,
                                                                      phase);
                }
                return new MeasuredDataContentRaw(measuredData);
            }
            else
            {
                MeasuredDataContent.OperatedData[] measuredData = new MeasuredDataContent.OperatedData[dataNum];
                // Operated records are a double frequency and two floats, and the first record is
                // skipped in the same way as for raw data.
                double frequency = reader.ReadDouble();

                float real1 = reader.ReadFloat();
                float imaginary1 = reader.ReadFloat();

                for (int i = 0; i < dataNum; i++)
                {
                    frequency = reader.ReadDouble();
                    real1 = reader.ReadFloat();
                    imaginary1 = reader.ReadFloat();
                    measuredData[i] = new MeasuredDataContent.OperatedData(frequency,
                                                                           real1, imaginary1);

                }
                return new MeasuredDataContentOperated(measuredData);

            }
        }

        public Hashtable execute()
        {
            // The using block closes the file even when a read throws; FileMode.Open throws
            // FileNotFoundException if the file does not exist.
            using (MeasuredDataReader reader
                = new MeasuredDataReader(new FileStream(filename, FileMode.Open, FileAccess.Read)))
            {
                MeasuredDataHeader header = ReadDataHeader(reader);
                MeasuredDataParameter parameter = ReadDataParameter(reader);
                // DataType 0 selects raw records and any other value selects operated records.
                MeasuredDataContent content
                    = ReadDataContent(parameter.DataType == 0, parameter.DataNum, reader);
                Hashtable table = new Hashtable();
                table["header"] = header;
                table["parameter"] = parameter;
                table["content"] = content;
                return table;
            }
        }
    }
}
