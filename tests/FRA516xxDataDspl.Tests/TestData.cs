using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using GraphLib;
using Graph;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FRA516xxDataDspl.Tests
{
    /// <summary>
    /// Test data and the program's parts as Main joins them.
    /// </summary>
    static class TestData
    {
        /// <summary>Operated data of a low-pass circuit read from a .dat file: gain 1 at low frequencies, falling past 1 kHz.</summary>
        public static MeasuredData lowPass(int points)
        {
            double[][] data = new double[points][];
            for (int i = 0; i < points; i++)
            {
                // Log sweep over four decades from 10 Hz to 100 kHz; for example, 5 points give
                // 10, 100, 1k, 10k and 100k. Needs at least 2 points, since 1 gives 0/0.
                double f = 10 * Math.Pow(10, 4.0 * i / (points - 1));
                // A first-order response with its corner at 1 kHz: at f = 1000 the gain is 0.707
                // and the phase is -45 degrees.
                data[i] = new double[] { f, 1 / Math.Sqrt(1 + f * f / 1e6), -Math.Atan(f / 1e3) * 180 / Math.PI };
            }
            return new MeasuredDataFactory516xx().fromFile(writeDat(false, data));
        }

        /// <summary>The axes as the graph setting dialog makes them: AxisSettingPanels with a template applied.</summary>
        public static AxisSet axes(AxisSet template, MeasuredData[] data)
        {
            AxisSettingPanel horizon = new AxisSettingPanel(Axis.AxisType.Horizon, data);
            AxisSettingPanel vertical1 = new AxisSettingPanel(Axis.AxisType.Vertical1, data);
            AxisSettingPanel vertical2 = new AxisSettingPanel(Axis.AxisType.Vertical2, data);
            horizon.applyTemplate(template.Horizontal);
            vertical1.applyTemplate(template.Vertical1);
            vertical2.applyTemplate(template.Vertical2);
            return new AxisSet(horizon.Axis, vertical1.Axis, vertical2.Axis);
        }

        public static GraphSetting setting()
        {
            FontSetting font = new FontSetting(SystemFonts.DefaultFont, Color.Black);
            return new GraphSetting("title", Color.White, 100, 60, font, font, font, font, font, new GraphSetting.ShowSetting(), false);
        }

        /// <summary>Pixels of the colour in the bitmap.</summary>
        public static int count(Bitmap bitmap, Color color)
        {
            int n = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                        n++;
            return n;
        }

        /// <summary>
        /// A big-endian .dat file in the instrument's layout that ReadDataFromFileCommand reads:
        /// raw data (frequency, CH1 level, CH1 phase, CH2 level) or operated data (frequency, gain, phase).
        /// </summary>
        public static string writeDat(bool raw, double[][] points)
        {
            // A GUID name keeps files from separate calls apart.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                intValue(w, 0); intValue(w, 0);
                w.Write(Encoding.ASCII.GetBytes("FRA51602".PadRight(16, '\0')));
                w.Write(Encoding.ASCII.GetBytes("Ver1.00".PadRight(8, '\0')));
                w.Write(Encoding.ASCII.GetBytes("1.00".PadRight(8, '\0')));
                intValue(w, 0);
                // The first short is 0 for raw data and 1 for operated data, followed by the
                // record count.
                foreach (int s in new int[] { raw ? 0 : 1, points.Length, 0, 2026, 12, 10, 9, 5 })
                    shortValue(w, s);
                w.Write(Encoding.ASCII.GetBytes("low pass".PadRight(64, '\0')));
                doubleValue(w, 1.0); doubleValue(w, 0.0);
                shortValue(w, 0); shortValue(w, 0);
                doubleValue(w, 10.0); doubleValue(w, 100000.0);
                shortValue(w, 0); shortValue(w, 0);
                // Above 32767 points the count wraps when cast to short.
                foreach (int s in new int[] { (short)points.Length, 0, 0, 0 })   // sweep resolution: steps
                    shortValue(w, s);
                foreach (int s in new int[] { 0, 0, 10, 0, 0, 0 })               // integration: 10 cycles
                    shortValue(w, s);
                foreach (int s in new int[] { 0, 0, 1, 0, 0, 0 })                // delay: 1 cycle
                    shortValue(w, s);
                shortValue(w, 1); shortValue(w, 0);
                intValue(w, 0); intValue(w, 0); intValue(w, 0);
                double[][] records = new double[points.Length + 1][];
                // The file holds an all-zero record before the points, so there is one more record
                // than the count written in the header.
                records[0] = new double[] { 0, 0, 0, 0 };
                Array.Copy(points, 0, records, 1, points.Length);
                foreach (double[] p in records)
                {
                    doubleValue(w, p[0]);
                    // Level and phase are stored as float, so values read back differ slightly
                    // from the doubles given.
                    floatValue(w, p[1]); floatValue(w, p[2]);
                    if (raw)
                    {
                        // Raw records need four values per point; operated records need three.
                        floatValue(w, p[3]); doubleValue(w, 1.0);
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// BitConverter returns host byte order, so this reversal gives big-endian only on a
        /// little-endian host.
        /// </summary>
        static void bigEndian(BinaryWriter w, byte[] bytes) { Array.Reverse(bytes); w.Write(bytes); }
        static void intValue(BinaryWriter w, int v) { bigEndian(w, BitConverter.GetBytes(v)); }
        static void shortValue(BinaryWriter w, int v) { bigEndian(w, BitConverter.GetBytes((short)v)); }
        static void floatValue(BinaryWriter w, double v) { bigEndian(w, BitConverter.GetBytes((float)v)); }
        static void doubleValue(BinaryWriter w, double v) { bigEndian(w, BitConverter.GetBytes(v)); }

        /// <summary>The tables that InitApplicationCommand gives ParentForm, kept for the test.</summary>
        public class Init : Command
        {
            public Hashtable table;
            public Hashtable execute()
            {
                // The assignment keeps the result, so start can read it after the form's
                // constructor runs.
                return table = new InitApplicationCommand().execute();
            }
        }

        /// <summary>The main window as Main builds it, with the tables it got.</summary>
        public static ParentForm start(out Hashtable table)
        {
            Init init = new Init();
            ParentForm form = new ParentForm(init);
            table = init.table;
            return form;
        }
    }
}
