/*
 * Unit tests for GraphLib parts that need no instrument. They cover device settings saved to and
 * read from a file, recursive menu translation, linear, log and decibel scales, and analysis
 * modes. They also cover axis units and ranges, and values formatted with SI prefixes. Most tests
 * build their objects directly; the axis range test uses the TestData helpers for a low-pass data
 * set.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GraphLib;
using Xunit;

namespace FRA516xxDataDspl.Tests
{
    public class GraphLibTests
    {
        [Fact]
        public void DeviceSettingSavedIsReadAgainAndMissingFileGivesDefaults()
        {
            // GetTempFileName creates an empty file that save then fills. After the file is
            // deleted, fromFile has to return the defaults FRA51602, USB and CRLF.
            string path = Path.GetTempFileName();
            DeviceSetting setting = new DeviceSetting("FRA51615", eFraIf.LAN, eDelimiter.LF, "1234567", 5, 3,
                eRs232Handshake.SOFT, eRs232BaudRate.B38400, "127.0.0.1");
            setting.save(path);
            Assert.Equal(setting, DeviceSetting.fromFile(path));

            File.Delete(path);
            DeviceSetting defaults = DeviceSetting.fromFile(path);
            Assert.Equal("FRA51602", defaults.model);
            Assert.Equal(eFraIf.USB, defaults.fraIf);
            Assert.Equal(eDelimiter.CRLF, defaults.delimiter);
        }

        [Fact]
        public void MenuLanguageRenamesKnownItemsOnEveryLevel()
        {
            // "-" and "more" have no entries, yet the recursion must still reach "file_exit" two
            // levels down.
            MainMenu menu = new MainMenu(new MenuItem[] {
                new MenuItem("file", new MenuItem[] {
                    new MenuItem("-"),
                    new MenuItem("more", new MenuItem[] { new MenuItem("file_exit") }) }) });
            Hashtable table = new Hashtable();
            table["file"] = "File";
            table["file_exit"] = "Exit";
            new SetMenuLanguageCommand(menu.MenuItems, table).execute();

            Assert.Equal("File", menu.MenuItems[0].Text);
            Assert.Equal("-", menu.MenuItems[0].MenuItems[0].Text);
            Assert.Equal("more", menu.MenuItems[0].MenuItems[1].Text);
            Assert.Equal("Exit", menu.MenuItems[0].MenuItems[1].MenuItems[0].Text);
        }

        /// <summary>
        /// Collects the tick values a scale yields when it is enumerated.
        /// </summary>
        static double[] ticks(Scale scale)
        {
            ArrayList list = new ArrayList();
            foreach (double value in scale)
                list.Add(value);
            return (double[])list.ToArray(typeof(double));
        }

        [Fact]
        public void LinearScaleStepsCoverTheRange()
        {
            ScaleLinear scale = new ScaleLinear();
            // setRange takes the maximum first. A range of 0 to 30 gives a step of 3, that is 10
            // steps, and the ticks run from 0 to 33, one step past the top.
            scale.setRange(30, 0);
            Assert.Equal(3, scale.Step, 9);
            // normalize maps the range onto 0..1, so 15 sits halfway between 0 and 30.
            Assert.Equal(0.5, scale.normalize(15), 9);
            double[] points = ticks(scale);
            Assert.Equal(0, points[0], 9);
            Assert.Equal(33, points[points.Length - 1], 9);

            scale.setRange(19, 0);       // more than 15 steps: the step doubles
            Assert.Equal(2, scale.Step, 9);

            scale.setRange(5, 5);        // no span: widened by 1 %
            // Widened to 4.95..5.05, the value 5 sits at 0.5 and the top, 1, maps back to 5.05.
            Assert.Equal(0.5, scale.normalize(5), 9);
            Assert.Equal(5.05, scale.normalizeInverse(1), 9);
        }

        [Fact]
        public void LogScaleTicksThinOutOverManyDecades()
        {
            ScaleLog scale = new ScaleLog();
            // From 10 to 1000 the ticks follow 1-2-5 in each decade and run one decade past the
            // top, to 10000. 100 is the log midpoint of 10 and 1000, hence 0.5.
            scale.setRange(1000, 10);
            Assert.Equal(new double[] { 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000 }, ticks(scale));
            Assert.Equal(0.5, scale.normalize(100), 9);

            // Six decades thin the ticks to a 1-3 pattern, 15 in all.
            scale.setRange(1e6, 1);
            double[] points = ticks(scale);
            Assert.Equal(15, points.Length);
            Assert.Equal(new double[] { 1, 3, 10, 30 }, new double[] { points[0], points[1], points[2], points[3] });

            // Nine decades thin them further, to 11 ticks.
            scale.setRange(1e9, 1);
            Assert.Equal(11, ticks(scale).Length);

            scale.setRange(3, 0.5);      // below 1: the ticks start in the decade under the range
            Assert.Equal(new double[] { 0.1, 0.2, 0.5, 1, 2, 5, 10 }, ticks(scale));
        }

        [Fact]
        public void DecibelScaleShowsGainInDecibels()
        {
            ScaleDecibel scale = new ScaleDecibel();
            // getValue turns a gain ratio into decibels: 20 log10(0.01) = -40.
            Assert.Equal(-40, scale.getValue(0.01), 9);
            // With that bottom, -20 dB normalizes to (-20 + 6466.12) / 6466.12, about 0.996907.
            scale.setRange(0, double.NegativeInfinity);
            // the bottom of the range is 20 log10(double.Epsilon) = -6466.12 dB
            Assert.Equal(0.996907, scale.normalize(-20), 6);
            // The decibel scale makes the gain unit dB even with no analysis mode given.
            Assert.Equal("dB", Axis.getUnit(true, null, new DataTypeGain(), scale));
        }

        [Fact]
        public void AnalysisModesDivideAndNegateTheChannels()
        {
            // Default mode gives 2/4 = 0.5 at 30 degrees. Ch2ByCh1 inverts this to 4/2 = 2 and
            // negates the phase. Ch1 and Ch2 alone give 2 and 4, with Ch2's phase negated.
            MeasuredDataContentRaw content = new MeasuredDataContentRaw(new MeasuredDataContent.RawData[] {
                new MeasuredDataContent.RawData(100, 2, 30, 4, 1) });
            Assert.Equal(0.5, content[0].Gain);
            Assert.Equal(30, content[0].Phase);

            content.Analysis = new AnalysisCh2ByCh1();
            Assert.Equal(2, content[0].Gain);
            Assert.Equal(-30, content[0].Phase);
            content.Analysis = new AnalysisCh1();
            Assert.Equal(2, content[0].Gain);
            Assert.Equal(30, content[0].Phase);
            content.Analysis = new AnalysisCh2();
            Assert.Equal(4, content[0].Gain);
            Assert.Equal(-30, content[0].Phase);
        }

        [Fact]
        public void GainUnitFollowsTheAnalysisMode()
        {
            Scale linear = new ScaleLinear();
            // The linear gain unit follows the mode: ohms for Ch1/Ch2, siemens for Ch2/Ch1,
            // amperes for Ch2. With the first argument true, Ch1/Ch2 has no unit while Ch1 alone
            // is volts.
            Assert.Equal("Ω", Axis.getUnit(false, new AnalysisCh1ByCh2(), new DataTypeGain(), linear));
            Assert.Equal("S", Axis.getUnit(false, new AnalysisCh2ByCh1(), new DataTypeGain(), linear));
            Assert.Equal("A", Axis.getUnit(false, new AnalysisCh2(), new DataTypeGainRealPart(), linear));
            Assert.Equal("", Axis.getUnit(true, new AnalysisCh1ByCh2(), new DataTypeGain(), linear));
            Assert.Equal("V", Axis.getUnit(true, new AnalysisCh1(), new DataTypeGain(), linear));
            Assert.Equal("deg", Axis.getUnit(true, new AnalysisCh1(), new DataTypePhase(), linear));
        }

        [Fact]
        public void AxisRangeComesFromTheDataOrFallsBackToTheScaleDefault()
        {
            // The horizontal range comes from the data's frequencies, 10 Hz to 100 kHz, and the
            // bottom of the gain axis from its lowest gain, -40 dB.
            MeasuredData data = TestData.lowPass(11);
            AxisSet axes = TestData.axes(new AxisSetFGdBP(), new MeasuredData[] { data });
            axes.Data = new MeasuredData[] { data };
            Assert.Equal(10, axes.Horizontal.MinRange, 6);
            Assert.Equal(100000, axes.Horizontal.MaxRange, 6);
            Assert.Equal(-40, axes.Vertical1.MinRange, 1);

            // The range is passed as -90 and then 0, yet the axis reports 0 as its maximum and -90
            // as its minimum.
            AxisSetting fixedRange = new AxisSetting(true, 1, Color.Black, 1, Color.Silver, true, false, false, 0, 0, null, null, "0.###");
            Axis swapped = new Axis(Axis.AxisType.Vertical1, new DataTypePhase(), null, "", new ScaleLinear(), -90, 0, fixedRange);
            swapped.Data = new MeasuredData[] { data };
            Assert.Equal(0, swapped.MaxRange);
            Assert.Equal(-90, swapped.MinRange);

            // A log axis cannot show -1..-2, so it falls back to the scale's default of 1..10.
            Axis logBelowZero = new Axis(Axis.AxisType.Horizon, new DataTypeFrequency(), null, "", new ScaleLog(), -1, -2, fixedRange);
            logBelowZero.Data = new MeasuredData[] { data };
            Assert.Equal(10, logBelowZero.MaxRange);
            Assert.Equal(1, logBelowZero.MinRange);
        }

        [Fact]
        public void ValuesAreShownWithAnSiPrefix()
        {
            // 1500 becomes "1.5k" and -0.002 becomes "-2m" with its sign kept, while 0 stays
            // plain. truncate takes -1.5 down to -2, toward negative infinity.
            Assert.Equal("1.5k", Utility.formatValueWithPrefix("0.###", 1500));
            Assert.Equal("-2m", Utility.formatValueWithPrefix("0.###", -0.002));
            Assert.Equal("0", Utility.formatValueWithPrefix("0.###", 0));
            Assert.Equal(-2.0, Utility.truncate(-1.5));

            // a format that a number can't take, typed in the axis setting: the axis keeps the default
            AxisSettingPanel panel = new AxisSettingPanel(Axis.AxisType.Horizon, new MeasuredData[0]);
            // "D" is valid only for integer types and throws FormatException for a double, so the
            // axis has to keep its default format and still show 1500 as "1.5k".
            panel.Controls.Find("formatText", true)[0].Text = "D";
            Assert.Equal("1.5k", panel.Axis.formatValue(1500));
        }
    }
}
