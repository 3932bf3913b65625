/*
 * Exercises the viewer through its real forms and readers: the main window as Main builds it, data
 * read from .dat files that TestData writes, CSV saved by a DataPlot and read back, the graph
 * setting dialog accepted through its accept button, and GraphForm drawn to bitmaps or driven by
 * key messages. The helpers ok, pump and find are shared by the tests: ok accepts a dialog, pump
 * runs the message loop until a condition holds, and find searches a control tree. TestData turns
 * off test parallelization, so these windows are never shown by two tests at once.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Graph;
using GraphLib;
using Xunit;

namespace FRA516xxDataDspl.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void StartNamesTheMenusFromTheLanguageFile()
        {
            Hashtable table;
            // TestData.start passes ParentForm an Init command that keeps the tables
            // InitApplicationCommand returns, so the form is built as at program start.
            using (ParentForm form = TestData.start(out table))
            {
                // Menus are reached by index: the sixth top menu holds About, and the second item
                // under the second menu is the connection setting.
                Assert.Equal("File", form.Menu.MenuItems[0].Text);
                Assert.Equal("Open...", form.Menu.MenuItems[0].MenuItems[0].Text);
                Assert.Equal("Connection setting...", form.Menu.MenuItems[1].MenuItems[1].Text);
                Assert.Equal("About...", form.Menu.MenuItems[5].MenuItems[0].Text);
            }
        }

        [Fact]
        public void OpenDatReadsRawDataAsCh1ByCh2()
        {
            // Each row is frequency, CH1 level, CH1 phase, CH2 level, so gain is CH1/CH2: 2/4 =
            // 0.5 at 1000 Hz and 3/3 = 1 at 100 Hz. The asserts show the content comes back
            // ordered by ascending frequency, putting the 100 Hz point at index 0.
            string path = TestData.writeDat(true, new double[][] {
                new double[] { 1000, 2, -45, 4 }, new double[] { 100, 3, -5, 3 } });
            MeasuredData data = new MeasuredDataFactory516xx().fromFile(path);
            // FileShare.None makes this open throw an IOException if fromFile still holds the
            // file, so the test also proves the reader released it.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();   // closed once read

            Assert.Equal(path, data.Filename);
            Assert.True(data.Content.IsRawData);
            Assert.Equal(2, data.Content.Count);
            Assert.Equal(100, data.Content[0].Frequency);
            Assert.Equal(1, data.Content[0].Gain, 6);
            Assert.Equal(0.5, data.Content[1].Gain, 6);
            Assert.Equal(-45, data.Content[1].Phase, 6);
            Assert.Equal("FRA51602", data.Header.ProductName);
            Assert.Equal("Ver1.00", data.Header.FormatVersion);
            Assert.Equal("low pass", data.Parameter.DataTitle);
            Assert.Equal("2026.12.10,09:05", data.Parameter.getDataTime());
            // These strings come from the sweep, integration and delay fields that writeDat fills:
            // two sweep steps, 10 cycles and 1 cycle.
            Assert.Equal("2Log steps/sweep", data.Parameter.Sweep.ToString());
            Assert.Equal("10cycle", data.Parameter.Integration.ToString());
            Assert.Equal("1cycle", data.Parameter.Delay.ToString());
        }

        [Fact]
        public void OpenCsvReadsWhatFileSaveWrote()
        {
            // raw data whose CH2 level is 0 at 1 kHz: an infinite CH1/CH2 gain, saved as INF
            MeasuredData data = new MeasuredDataFactory516xx().fromFile(TestData.writeDat(true, new double[][] {
                new double[] { 1000, 2, -45, 0 }, new double[] { 100, 2, -5, 4 } }));
            // CH2 level 0 at 1000 Hz gives a gain of 2/0, positive infinity, which sits at index 1
            // after the frequency ordering.
            DataPlot plot = new DataPlot(data, TestData.axes(new AxisSetFGdBP(), new MeasuredData[] { data }));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            // Saving with the frequency, gain and phase axis set writes the header F,G,P; the file
            // read back is therefore operated data, not raw.
            plot.writeToStream(new FileStream(path, FileMode.Create), new AxisSetFGP());
            Assert.Equal("F,G,P", File.ReadAllLines(path)[0]);

            MeasuredData read = new MeasuredDataFactory516xx().fromFile(path);
            Assert.False(read.Content.IsRawData);
            Assert.Equal(2, read.Content.Count);
            Assert.Equal(double.PositiveInfinity, read.Content[1].Gain);
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(data.Content[i].Frequency, read.Content[i].Frequency, 6);
                // Frequency is compared to 6 places and gain and phase to 9, so the CSV must keep
                // that precision; the infinite gain must survive as well.
                Assert.Equal(data.Content[i].Gain, read.Content[i].Gain, 9);
                Assert.Equal(data.Content[i].Phase, read.Content[i].Phase, 9);
            }
            Assert.NotNull(read.Header);
            Assert.NotNull(read.Parameter);
        }

        /// <summary>
        /// Casts the dialog to Form and shows it so its accept button can be clicked, asserts the
        /// result is OK, and returns the same dialog so calls can be chained.
        /// </summary>
        static GraphSettingFormInterface ok(GraphSettingFormInterface dialog)
        {
            Form form = (Form)dialog;
            form.Show();
            form.AcceptButton.PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);
            return dialog;
        }

        [Fact]
        public void GraphSettingOkGivesAGraphThatGraphFormDraws()
        {
            MeasuredData data = TestData.lowPass(21);
            GraphSettingFormInterface dialog = new SettingFormFactory516xx().createGraphSettingForm(data);
            // The first row is taken before UpdateControl so the test can check that a refresh
            // disposes the old rows.
            DataSettingListView list = find<DataSettingListView>((Form)dialog);   // a refresh releases the old rows
            Control row = list.Controls[0];
            list.UpdateControl();
            Assert.True(row.IsDisposed);
            ok(dialog);

            // The comparison relies on AxisSet equality, since the dialog builds its own instance.
            Assert.Equal(new AxisSetFGdBP(), dialog.AxisSet);
            Assert.Same(data, dialog.Data[0]);
            using (GraphForm graph = new GraphForm(dialog.Data, dialog.GraphSetting, dialog.AxisSet, CursorMode.None))
            {
                graph.Show();
                graph.Refresh();
                using (Bitmap bitmap = graph.getBitmap())
                {
                    // More than 50 pixels of each trace colour shows that both traces were drawn.
                    Assert.True(TestData.count(bitmap, data.TraceSetting.Color1) > 50);
                    Assert.True(TestData.count(bitmap, data.TraceSetting.Color2) > 50);
                }

                // a title taller than the lines beside it gets room of its own
                Control panel = find<DoubleBufferedPanel.DoubleBufferedPanel>(graph);
                // Only the eighth constructor argument changes, to a 40-point font; getBitmap
                // forces the graph to lay out again, after which the panel must be more than 20
                // pixels taller.
                int height = panel.Height;
                GraphSetting s = dialog.GraphSetting;
                graph.GraphSetting = new GraphSetting("title", s.Color, s.Width, s.Height, s.FileNameFont, s.DataTitleFont, s.DateFont,
                    new FontSetting(new Font(FontFamily.GenericSansSerif, 40), Color.Black), s.OtherFont, s.getShowSetting(), s.IsUnitGain);
                graph.getBitmap().Dispose();
                Assert.True(panel.Height > height + 20);
            }
        }

        [Fact]
        public void GraphSettingOfAnOpenGraphKeepsItsAxesAndFonts()
        {
            MeasuredData file = TestData.lowPass(11);
            // The same content is wrapped with A-B axes, so the dialog should keep those axes and
            // leave the second vertical axis null.
            MeasuredData nyquist = new MeasuredData(file.Content, new AxisSetAB(), new TraceSetting());
            nyquist.Header = file.Header;
            nyquist.Parameter = file.Parameter;
            SettingFormFactory516xx factory = new SettingFormFactory516xx();
            GraphSettingFormInterface first = ok(factory.createGraphSettingForm(nyquist));
            Assert.Null(first.AxisSet.Vertical2);
            Assert.Equal(new AxisSetAB(), first.AxisSet);

            GraphSetting setting = TestData.setting();
            // The second dialog gets the open graph's setting and axis set; the asserts show it
            // keeps the A-B axes, the title and width, and the very same DateFont instance.
            GraphSettingFormInterface second = ok(factory.createGraphSettingForm(
                new MeasuredData[] { nyquist, file }, setting, first.AxisSet));
            Assert.Equal(2, second.Data.Length);
            Assert.Equal(new AxisSetAB(), second.AxisSet);
            Assert.Equal("title", second.GraphSetting.Title);
            Assert.Same(setting.DateFont, second.GraphSetting.DateFont);
            Assert.Equal(setting.Width, second.GraphSetting.Width);
        }

        /// <summary>
        /// Runs at most 50 rounds of DoEvents with 10 ms sleeps, about half a second, and stops
        /// early once done returns true; it never fails by itself, so callers assert afterwards.
        /// </summary>
        static void pump(Func<bool> done)
        {
            for (int i = 0; i < 50 && !done(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Depth-first search that returns the control itself if it is a T, otherwise the first
        /// match among its children in order, or null when none matches.
        /// </summary>
        static T find<T>(Control control) where T : Control
        {
            if (control is T)
                return (T)control;
            foreach (Control child in control.Controls)
                if (find<T>(child) != null)
                    return find<T>(child);
            return null;
        }

        [Fact]
        public void DataCursorFollowsArrowKeysAndTabSelectsTheNextTrace()
        {
            MeasuredData[] data = { TestData.lowPass(5), TestData.lowPass(9) };
            foreach (MeasuredData d in data)
                d.TraceSetting.ShowDataCursor = true;
            using (GraphForm graph = new GraphForm(data, TestData.setting(), TestData.axes(new AxisSetFGP(), data), CursorMode.Data))
            {
                graph.Show();
                graph.Refresh();
                // 0x0100 is the Win32 key-down message; passing it to PreProcessMessage sends
                // arrow and Tab keys through the form's key handling as typing would.
                Message right = Message.Create(graph.Handle, 0x0100, (IntPtr)Keys.Right, IntPtr.Zero);
                Message left = Message.Create(graph.Handle, 0x0100, (IntPtr)Keys.Left, IntPtr.Zero);
                Message tab = Message.Create(graph.Handle, 0x0100, (IntPtr)Keys.Tab, IntPtr.Zero);

                bool painted = false;
                // The first paint is pumped through before Paint is hooked, so painted turns true
                // only for a repaint caused by the key.
                pump(() => false);
                find<DoubleBufferedPanel.DoubleBufferedPanel>(graph).Paint += delegate { painted = true; };
                Assert.True(graph.PreProcessMessage(ref right));
                Assert.Equal(1, ((DataCursor)graph.GetCurrentCursor()).Index);
                pump(() => painted);
                Assert.True(painted);
                graph.PreProcessMessage(ref left);
                graph.PreProcessMessage(ref left);
                // From index 1, two Left presses give 4: moving left past index 0 wraps to the
                // last of the five points.
                Assert.Equal(4, ((DataCursor)graph.GetCurrentCursor()).Index);

                Assert.Same(data[0], graph.ActiveData.MeasuredData);
                graph.PreProcessMessage(ref tab);
                Assert.Same(data[1], graph.ActiveData.MeasuredData);
                graph.PreProcessMessage(ref right);
                // The second trace has nine points, so index 1 lies at 10 × 10^(4/8) = 31.623 Hz,
                // shown in the first status item.
                Assert.Equal("31.623Hz", find<StatusStrip>(graph).Items[0].Text);

                // a press away from the cursor moves it to the point nearest the mouse, on fewer than 50 points too
                painted = false;
                pump(() => painted);
                // The screen point getNextPoint gives for these arguments is rounded and used as a
                // press position; the cursor must then land on index 5.
                graph.ReLocateDataCursor(Point.Round(((DataCursor)graph.GetCurrentCursor()).getNextPoint(0, 0, 4)));
                Assert.Equal(5, ((DataCursor)graph.GetCurrentCursor()).Index);

                // a press when no trace shows its data cursor keeps the active trace
                foreach (MeasuredData d in data)
                    d.TraceSetting.ShowDataCursor = false;
                // With no trace showing its data cursor, the press must leave the second data
                // active.
                graph.ReLocateDataCursor(new Point(10, 10));
                Assert.Same(data[1], graph.ActiveData.MeasuredData);

                graph.ActiveData = null;     // none of the data could be plotted
                // With no active data, a Right key must not throw; the test passes if this
                // returns.
                graph.PreProcessMessage(ref right);
            }
        }

        [Fact]
        public void PrintDrawsTheGraphOnThePage()
        {
            MeasuredData[] data = { TestData.lowPass(21) };
            using (GraphForm graph = new GraphForm(data, TestData.setting(), TestData.axes(new AxisSetFGdBP(), data), CursorMode.None))
            using (Bitmap page = new Bitmap(1200, 900))
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                // draw renders onto a 1200 × 900 page and returns the area it used, which must
                // exceed 100 pixels each way and contain the trace colour.
                RectangleF area = graph.draw(g, null, true);
                Assert.True(area.Width > 100 && area.Height > 100);
                Assert.True(TestData.count(page, data[0].TraceSetting.Color1) > 50);

                // no active data, as when none of the data can be plotted on the axes chosen
                graph.ActiveData = null;
                Assert.True(graph.draw(g, null, true).Width > 100);
            }

            // a single measured point: no line to draw, the rest of the graph is drawn
            MeasuredData[] one = { new MeasuredDataFactory516xx().fromFile(TestData.writeDat(false, new double[][] { new double[] { 1000, 0.5, -45 } })) };
            // The file holds one operated point (1000 Hz, gain 0.5), so there is no line to draw,
            // yet the returned area must still be wide.
            using (GraphForm graph = new GraphForm(one, TestData.setting(), TestData.axes(new AxisSetFGdBP(), one), CursorMode.None))
            using (Bitmap page = new Bitmap(1200, 900))
            using (Graphics g = Graphics.FromImage(page))
                Assert.True(graph.draw(g, null, true).Width > 100);
        }

        [Fact]
        public void TargetSelectOffersTheOpenGraphsWithTheActiveOneSelected()
        {
            Hashtable table;
            using (ParentForm main = TestData.start(out table))
            {
                main.Show();
                GraphForm[] graphs = new GraphForm[2];
                for (int i = 0; i < 2; i++)
                {
                    MeasuredData[] data = { TestData.lowPass(5) };
                    graphs[i] = new GraphForm(data, TestData.setting(), TestData.axes(new AxisSetFGP(), data), CursorMode.None);
                    graphs[i].MdiParent = main;
                    graphs[i].Show();
                }
                // Activating the first child makes it the one TargetSelectForm preselects from the
                // MDI children, and its ToString marks it as active.
                graphs[0].Activate();
                using (TargetSelectForm select = new TargetSelectForm(main.MdiChildren))
                {
                    Assert.Same(graphs[0], select.Target);
                    Assert.EndsWith("(Active)", graphs[0].ToString());
                }
            }
        }
    }
}
