// Stand-in for the instrument: a simulated FRA51602 (or the model given) frequency response
// analyser that answers the SCPI commands of the FRA516xx data display software on a TCP port.
// It measures a first-order low-pass circuit; it is not the instrument's firmware.
// Usage: FraSimulator.exe [port (5025)] [model (FRA51602)]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace FraSimulator
{
    /// <summary>
    /// Serves one client at a time on 127.0.0.1.
    /// </summary>
    public class Simulator
    {
        private TcpListener listener;
        private Instrument instrument;

        public Simulator(int port, string model)
        {
            instrument = new Instrument(model);
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void run()
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    serve(client.GetStream());
                }
            }
        }

        private void serve(NetworkStream stream)
        {
            List<byte> line = new List<byte>();
            byte[] buffer = new byte[4096];
            int n;
            try
            {
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        if (buffer[i] != '\n')
                        {
                            line.Add(buffer[i]);
                            continue;
                        }
                        string answer;
                        try
                        {
                            answer = instrument.execute(Encoding.ASCII.GetString(line.ToArray()).TrimEnd('\r'));
                        }
                        catch (Exception)
                        {
                            answer = null;      // a malformed command gets no answer
                        }
                        line.Clear();
                        if (answer != null)
                        {
                            byte[] bytes = Encoding.ASCII.GetBytes(answer + "\n");
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
            }
            catch (System.IO.IOException)
            {
                // the client went away
            }
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5025;
            string model = args.Length > 1 ? args[1] : "FRA51602";
            Simulator simulator = new Simulator(port, model);
            Console.WriteLine("{0} simulator listening on 127.0.0.1:{1}", model, simulator.Port);
            simulator.run();
        }
    }

    /// <summary>
    /// The instrument's settings and its measurement of the circuit.
    /// </summary>
    public class Instrument
    {
        // cut-off frequency of the simulated low-pass circuit [Hz]
        private const double cutoff = 1000.0;

        private string model;
        private Dictionary<string, string> settings = new Dictionary<string, string>();

        public Instrument(string model)
        {
            this.model = model;
            string[] initial = {
                ":SOURce:FREQuency:STARt 10", ":SOURce:FREQuency:STOP 100000",
                ":SOURce:SWEep:POINts 51", ":SOURce:SWEep:SPACing LOG",
                ":SOURce:VOLTage 1", ":SOURce:BIAS 0", ":SOURce:FUNCtion SIN",
                ":SOURce:FREQuency:AFC:STATe 0", ":SOURce:VOLTage:ALC 0",
                ":DISPlay:TEXT \"FRA simulator\"", ":OUTPut OFF",
                ":SENSe:AVERage FIX", ":SENSe:AVERage:TYPe CYCL",
                ":SENSe:CORRection:SLOPe:STATe 0", ":SENSe:VOLTage:AC:RANGe 0,0",
                ":TRIGger:STTDelay:TYPE CYCL", ":TRIGger:DELay:TYPe CYCL",
                ":ROUTe:BIAS:TERMinals FRON", ":STATus:OPERation:CONDition 0",
                ":CALCulate:MATH:NAME CH1B", ":CALCulate:FORMat FREQ,MLIN,PHAS"};
            foreach (string command in initial)
            {
                execute(command);
            }
            settings[key(":SENSe:AVERage:COUNt", "CYCL")] = "10";
            settings[key(":SENSe:AVERage:COUNt", "TIM")] = "0.1";
            settings[key(":TRIGger:STTDelay", "CYCL")] = "0";
            settings[key(":TRIGger:STTDelay", "TIM")] = "0";
            settings[key(":TRIGger:DELay", "CYCL")] = "0";
            settings[key(":TRIGger:DELay", "TIM")] = "0";
        }

        /// <summary>
        /// Executes one command line; returns the answer of a query, or null.
        /// </summary>
        public string execute(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string header = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (!header.EndsWith("?"))
            {
                // Every command that is not a query is stored as sent, with no check of header or
                // argument, whereas a SCPI instrument rejects unknown headers and bad values with
                // an error; *CLS is accepted but clears nothing, though in SCPI it empties the
                // event registers and error queue.
                if (header.ToUpper() != "*CLS" && header != "")
                    settings[key(header, "")] = argument;
                return null;
            }
            header = header.Substring(0, header.Length - 1);
            string k = key(header, "");
            if (k == "*IDN")
                return "NF Corporation," + model + ",0000000,Ver1.00";
            if (k == "DATA:POIN")
                return Points.ToString();
            if (k == "DATA")
                return data(argument.Split(','));
            string value;
            // A query of anything never set gets no answer, and unlike SCPI no error is queued.
            return settings.TryGetValue(key(header, argument), out value) ? value : null;
        }

        /// <summary>
        /// The key of a header (long or short form, any case) and its argument.
        /// </summary>
        private static string key(string header, string argument)
        {
            List<string> nodes = new List<string>();
            foreach (string node in header.ToUpper().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string shortForm = node;
                // Any node longer than four letters is cut to its short form, so partial forms
                // such as FREQU match too, where SCPI accepts only the long or short form.
                if (node.Length > 4)
                    shortForm = "AEIOU".IndexOf(node[3]) >= 0 ? node.Substring(0, 3) : node.Substring(0, 4);
                nodes.Add(shortForm);
            }
            string k = String.Join(":", nodes.ToArray());
            return argument == "" ? k : k + " " + argument.ToUpper();
        }

        private double number(string header)
        {
            return double.Parse(settings[key(header, "")], CultureInfo.InvariantCulture);
        }

        private int Points
        {
            get { return (int)number(":SOURce:SWEep:POINts"); }
        }

        /// <summary>
        /// Answers ":DATA? MEAS,start,count": frequency, magnitude and phase (or 0) of each point
        /// of the trace set by :CALCulate:MATH:NAME, in the format set by :CALCulate:FORMat.
        /// </summary>
        private string data(string[] arguments)
        {
            int start = int.Parse(arguments[1]);
            int count = int.Parse(arguments[2]);
            int points = Points;
            double startFrequency = number(":SOURce:FREQuency:STARt");
            double stopFrequency = number(":SOURce:FREQuency:STOP");
            double level = number(":SOURce:VOLTage");
            bool log = settings[key(":SOURce:SWEep:SPACing", "")].ToUpper() == "LOG";
            string trace = settings[key(":CALCulate:MATH:NAME", "")].ToUpper();
            bool phase = settings[key(":CALCulate:FORMat", "")].ToUpper().EndsWith("PHAS");

            List<string> items = new List<string>();
            for (int i = start; i < start + count && i < points; i++)
            {
                double ratio = points > 1 ? (double)i / (points - 1) : 0.0;
                double frequency = log ? startFrequency * Math.Pow(stopFrequency / startFrequency, ratio)
                                       : startFrequency + (stopFrequency - startFrequency) * ratio;
                // H(f) = 1 / (1 + j f / fc)
                double gain = 1.0 / Math.Sqrt(1.0 + Math.Pow(frequency / cutoff, 2));
                double degree = -Math.Atan(frequency / cutoff) * 180.0 / Math.PI;
                double magnitude = trace == "CH1" ? level * gain : trace == "CH2" ? level : gain;
                if (trace == "CH2")
                    degree = 0.0;
                items.Add(frequency.ToString("R", CultureInfo.InvariantCulture));
                items.Add(magnitude.ToString("R", CultureInfo.InvariantCulture));
                items.Add(phase ? degree.ToString("R", CultureInfo.InvariantCulture) : "0");
            }
            return String.Join(",", items.ToArray());
        }
    }
}
