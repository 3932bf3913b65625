/*
 * Shows one or more measured data sets as plots in a scrollable, double-buffered panel, and lets
 * the user pick an active plot and move a cursor over it. Setting MeasuredData builds a DataPlot
 * for each data set and makes the first one active, and each change of active plot rebuilds the
 * DataCursor. Each paint sizes the panel from the graph settings and text heights, hands the
 * drawing to DrawMeasuredDataCommand, and keeps the returned graph area. The mouse handlers use
 * that area to turn pixel positions into 0..1 graph coordinates. Mouse and key input move the hair
 * line or the data cursor and refresh the three status bar labels with axis values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DoubleBufferedPanel;

namespace GraphLib
{
	/// <summary>
	/// グラフ描画フォーム
	/// </summary>
    public class GraphForm : System.Windows.Forms.Form
	{
		#region Initialize 

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="measuredData">測定データ</param>
        /// <param name="graphSetting">描画設定</param>
        /// <param name="axisSet">軸設定</param>
        /// <param name="cursorMode">カーソルモード</param>
        public GraphForm(MeasuredData[] measuredData, GraphSetting graphSetting, AxisSet axisSet, 
            CursorMode cursorMode)
		{
			//
			// Windows Form デザイナ サポートに必要です。
			//
			InitializeComponent();

            // graphSetting and axisSet must be assigned before MeasuredData below, because its
            // setter writes axisSet.Data and the ActiveData setter reads graphSetting.TitleFont.
            this.graphSetting = graphSetting;
            this.axisSet = axisSet;
            
			// This runs while dataCursorDragger is still null, so the first DataCursor is built
			// for channel 0 and series 0.
			this.MeasuredData = measuredData;

            panel.Paint +=new System.Windows.Forms.PaintEventHandler(panel_Paint);
            panel.MouseClick +=new System.Windows.Forms.MouseEventHandler(panel_MouseClick);
            panel.MouseLeave += new System.EventHandler(panel_MouseLeave);
            panel.MouseMove += new System.Windows.Forms.MouseEventHandler(panel_MouseMove);
            panel.MouseDown += new System.Windows.Forms.MouseEventHandler(Panel_MouseDown);
            panel.MouseUp += new System.Windows.Forms.MouseEventHandler(Panel_MouseUp);
            this.Invalidated += new System.Windows.Forms.InvalidateEventHandler(GraphForm_Invalidated);
            // This is only a starting size; draw resizes the panel to the full graph so the
            // auto-scrolling outer panel can show scroll bars.
            panel.Size = outerPanel.Size;

            // Both cursors must exist before setCursorPos, which writes their positions.
            hairLineCursor = new HairLineCursor();
            noneCursor = new NoneCursor();
            // NaN marks that no pointer is over the graph, so no hair line is drawn until the
            // mouse moves in.
            this.setCursorPos(new PointF(float.NaN, float.NaN));

            this.cursorMode = cursorMode;

            dataCursorDragger = new DataCursorDragger();
		}

        #endregion

        #region User Event

        /// <summary>
        /// Running key repeat count for the held key; it picks the step size of the data cursor and
        /// is capped at 90.
        /// </summary>
        private short repeat;

        public override bool PreProcessMessage(ref Message msg)
        {
            // Keys are handled here only while a plot is active; otherwise they go to the base
            // processing.
            if (msg.Msg == 0x0100 && activeData != null) //WM_KEYDOWN
            {
                // Bit 30 of lParam is the previous key state; zero means a fresh press, so the
                // running repeat count starts over.
                if ((((int)msg.LParam) & 0x40000000) == 0)
                {
                    repeat = 0;
                }
                // The low 16 bits of lParam hold this message's repeat count, which is added to
                // the running total.
                repeat += (short)(int)msg.LParam;
                if (repeat > 90) repeat = 90;

                // The step grows tenfold every 30 repeats: 0–29 gives 1, 30–59 gives 10, 60–89
                // gives 100 and 90 gives 1000. It is then cut by tens until it is at most a tenth
                // of the point count, so 100 on 500 points falls to 10. Under 10 points it reaches
                // 0 and is raised to 1 below.
                int delta = (int)Math.Pow(10, repeat / 30);
                while (delta > activeData.Count / 10) delta /= 10;
                if (delta == 0) delta = 1;

                switch ((Keys)(int)msg.WParam)
                {
                    case Keys.Left:
                        // The cursor index moves even outside data mode, but the status bar update
                        // and repaint follow only in data mode.
                        this.dataCursor.prev(delta);
                        if (cursorMode == CursorMode.Data)
                        {
                            this.updateStatusBar(this.dataCursor.X, this.dataCursor.Y1);
                            this.Invalidate(true);
                        }
                        return true;
                    case Keys.Right:
                        this.dataCursor.next(delta);
                        if (cursorMode == CursorMode.Data)
                        {
                            this.updateStatusBar(this.dataCursor.X, this.dataCursor.Y1);
                            this.Invalidate(true);
                        }
                        return true;
                    // Returning true marks Up and Down as handled, though nothing changes.
                    case Keys.Up:
                        return true;
                    case Keys.Down:
                        return true;
                    // Tab is taken as handled and switches the active plot.
                    case Keys.Tab:
                        this.selectNextData();
                        return true;
                }
            }
            return base.PreProcessMessage(ref msg);
        }

        private void Panel_MouseDown(object sender, MouseEventArgs e)
        {
            // Cleared on each press; ReLocateDataCursor sets it again only when it finds a series
            // position to drag.
            this.dataCursorDragging = false;

            if (cursorMode == CursorMode.Data)
            {
                ReLocateDataCursor(e.Location);
                // The cursor point is truncated to whole pixels and normalized against the graph
                // area before the status bar update.
                PointF p = dataCursor.getCurrentPoint(dataCursorDragger.channel, dataCursorDragger.series);
                Point ip = new Point((int)p.X, (int)p.Y);
                p = this.scalePoint(ip);

                this.updateStatusBar(p.X, p.Y);
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// Static, so the count is shared by every GraphForm; only even counts refresh the status
        /// bar and repaint.
        /// </summary>
        private static int mouseMoveCount = 0;

        
        private void panel_MouseMove(object sender, MouseEventArgs e)
        {
            // The hair line position and the drag target follow every move, while the status
            // refresh runs on alternate moves.
            this.setCursorPos(scalePoint(e.Location));
            this.dataCursorDragger.moveTo(e.Location);

            if (mouseMoveCount++ % 2 == 0)
            {
                // Outside data mode the status bar shows the axis values under the pointer; in
                // data mode it changes only while a drag moves the cursor.
                if (cursorMode != CursorMode.Data)
                {
                    PointF p = this.scalePoint(e.Location);
                    this.updateStatusBar(p.X, p.Y);
                }
                else if (this.dataCursorDragging)
                {
                    PointF p = dataCursor.getCurrentPoint(dataCursorDragger.channel, dataCursorDragger.series);
                    Point ip = new Point((int)p.X, (int)p.Y);
                    p = this.scalePoint(ip);
                    this.updateStatusBar(p.X, p.Y);
                }

                this.Invalidate(true);
            }
        }

        /// <summary>
        /// Fills the three status labels in the order horizontal, first vertical, second vertical,
        /// matching the items added in InitializeComponent.
        /// </summary>
        private void updateStatusBar(float x, float y)
        {
            try
            {
                // In data mode x and y are not used: the values come from the data point at the
                // cursor index of the active plot.
                if (cursorMode == CursorMode.Data)
                {
                    MeasuredData md = activeData.MeasuredData;
                    MeasuredDataContent mdc = md.Content;
                    Data d = mdc[this.dataCursor.Index];
                    
                    statusStrip.Items[0].Text = this.axisSet.Horizontal.formatValue(this.axisSet.Horizontal.getDisplayedValue(d))
                        + this.axisSet.Horizontal.getUnit(activeData.MeasuredData, this.graphSetting.IsUnitGain);
                    statusStrip.Items[1].Text = this.axisSet.Vertical1.formatValue(this.axisSet.Vertical1.getDisplayedValue(d))
                        + this.axisSet.Vertical1.getUnit(activeData.MeasuredData, this.graphSetting.IsUnitGain);
                    if (axisSet.Vertical2 != null)
                    {
                        statusStrip.Items[2].Text = this.axisSet.Vertical2.formatValue(this.axisSet.Vertical2.getDisplayedValue(d))
                            + this.axisSet.Vertical2.getUnit(activeData.MeasuredData, this.graphSetting.IsUnitGain);
                    }
                    else
                    {
                        statusStrip.Items[2].Text = "";
                    }
                }
                else
                {
                    // Otherwise x and y are normalized graph coordinates converted back to axis
                    // values; the second vertical axis reuses y.
                    statusStrip.Items[0].Text = this.axisSet.Horizontal.formatValue(this.axisSet.Horizontal.getValueFromLocation(x))
                        + this.axisSet.Horizontal.getUnit(activeData.MeasuredData, this.graphSetting.IsUnitGain);
                    statusStrip.Items[1].Text = this.axisSet.Vertical1.formatValue(this.axisSet.Vertical1.getValueFromLocation(y))
                        + this.axisSet.Vertical1.getUnit(activeData.MeasuredData, this.graphSetting.IsUnitGain);
                    if (axisSet.Vertical2 != null)
                    {
                        statusStrip.Items[2].Text = this.axisSet.Vertical2.formatValue(this.axisSet.Vertical2.getValueFromLocation(y))
                            + this.axisSet.Vertical2.getUnit(activeData.MeasuredData, this.graphSetting.IsUnitGain);
                    }
                    else
                    {
                        statusStrip.Items[2].Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing active plot, only writes the stack trace to the
                // console and leaves the remaining labels as they were.
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// フォームと共にグラフのパネルも再描画する。
        /// Invalidate(true)が孫のコントロールまで再描画しない環境（Mono）のため。
        /// </summary>
        private void GraphForm_Invalidated(object sender, InvalidateEventArgs e)
        {
            panel.Invalidate();
        }

        void Panel_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any drag; the next press decides again whether dragging starts.
            this.dataCursorDragger.dragEnd();
            this.dataCursorDragging = false;
        }

        private void panel_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the panel clears the pointer position so no hair line remains.
            this.setCursorPos(new PointF(float.NaN, float.NaN));
        }

        private void panel_MouseClick(object sender, MouseEventArgs e)
        {
            // マウスクリック位置に最も近い曲線をアクティブにする。

            float min = float.PositiveInfinity;
            DataPlot ap = null;
            foreach(DataPlot dp in dataPlots)
            {
                // Only plots whose trace shows a data cursor can be chosen; the strict comparison
                // below keeps the earlier plot when distances are equal.
                if (!dp.MeasuredData.TraceSetting.ShowDataCursor) continue;

                PointF pos = dp.getNearestPoint(e.Location);
                float length = Utility.distance(pos, e.Location);
                if (length < min)
                {
                    ap = dp;
                    min = length;
                }
            }
            // Repaints only when the choice changes; a click on the current plot, or with no
            // eligible plot, does nothing.
            if (ap != null && !Object.ReferenceEquals(this.activeData, ap))
            {
                ActiveData = ap;
                this.Invalidate(true);
            }
        }

        private void panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // No plots means nothing to draw, including after a failed paint has cleared them.
            if (dataPlots == null) return;

            try
            {
                Graphics g = e.Graphics;

                Cursor c = null;
                switch (cursorMode)
                {
                    // None passes a null cursor here, whereas GetCurrentCursor hands out
                    // noneCursor.
                    case CursorMode.None: c = null; break;
                    case CursorMode.Hair: c = hairLineCursor; break;
                    case CursorMode.Data: c = dataCursor; break;
                }

                // The returned plot rectangle is kept for scalePoint and ReLocateDataCursor.
                graphArea = this.draw(g, c, false);
            }
            catch (Exception ex)
            {
                Utility.showErrorMessage(ex.Message);
                // Clearing the plots makes later paints return early until MeasuredData is set
                // again, so the error box is not shown on every repaint.
                dataPlots = null;
            }
        }

        /// <summary>
        /// 指定したデバイスに、指定したカーソルを付けて描画する。
        /// 同時に全ての原点を設定した設定にしているので、コマンドを実行するたびに
        /// 原点がずれる事はない。
        /// </summary>
        /// <param name="g">デバイス</param>
        /// <param name="cursor">ハードコピーの画像にはマウスカーソルは反映されないため、強制的にカーソルを表示する。</param>
        public RectangleF draw(Graphics g, Cursor cursor, bool isPrint)
        {
            // Returns an empty rectangle when there is nothing to draw.
            if (dataPlots == null) return new RectangleF();

            // calculate vertical spaces
            float width = Utility.millimeterToPixel(g, this.graphSetting.Width);
            // Width and height start as the plot size from the settings in millimetres; text bands
            // and axis margins are added to reach the panel size.
            float height = Utility.millimeterToPixel(g, this.graphSetting.Height);

            GraphSetting.ShowSetting s = this.graphSetting.getShowSetting();
            if (activeData != null && (s.Date || s.FileName))
            {
                float dateHeight = 0;
                float fileHeight = 0;

                if (s.Date)
                {
                    string datetime = "Time when data generated: "
                        + activeData.MeasuredData.Parameter.getDataTime();
                    SizeF sz2 = g.MeasureString(datetime, graphSetting.DateFont.Font);
                    dateHeight = sz2.Height;
                }

                if (s.FileName)
                {
                    SizeF sz3 = g.MeasureString(activeData.Name, graphSetting.FileNameFont.Font);
                    fileHeight = sz3.Height;
                }

                // Date and file name share one line band, so only the taller of the two is added.
                height += Math.Max(dateHeight, fileHeight);
            }

            if (activeData != null && s.DataTitle)
            {
                string title = "Title of data : " + activeData.MeasuredData.Parameter.DataTitle;
                SizeF sz5 = g.MeasureString(title, graphSetting.DataTitleFont.Font);
                height += sz5.Height;
            }

            // Title of graph
            float titleHeight = g.MeasureString(this.graphSetting.Title, 
                this.graphSetting.TitleFont.Font).Height;
            // The title shares the band above the plot with the lines added so far. If it is
            // taller than their total, the band becomes the title height. For example, a 300 px
            // base plus a 15 px date line gives 315; a 20 px title makes it 320, while a 10 px
            // title leaves 315.
            if (titleHeight > height - Utility.millimeterToPixel(g, this.graphSetting.Height))
            {
                height = Utility.millimeterToPixel(g, this.graphSetting.Height) + titleHeight;
            }

            // Other params and another productVersion
            if (activeData != null && graphSetting.OtherFont != null)
            {
                string otherParamsStr = DrawMeasuredDataCommand.ConstructOtherParamsString(s, activeData.MeasuredData);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Far;
                // Measured wrapped to the plot width before the axis margins are added, so a long
                // parameter text grows in height rather than width.
                SizeF sz4 = g.MeasureString(otherParamsStr, graphSetting.OtherFont.Font, (int)width, format);
                format.Dispose();
                height += sz4.Height;


                string productVersion = System.String.Format("product name: {0}  version: {1}"
                    , activeData.MeasuredData.Header.ProductName
                    , activeData.MeasuredData.Header.FormatVersion);
                sz4 = g.MeasureString(productVersion, graphSetting.OtherFont.Font);
                height += sz4.Height;
            }
           
            // Text height of horizontal axis label
            SizeF horcapsz = g.MeasureString(this.axisSet.Horizontal.Caption, this.axisSet.Horizontal.CaptionFont.Font);
            height += horcapsz.Height;

            // Text height of horizontal axis scale
            SizeF horscasz = g.MeasureString("0", this.axisSet.Horizontal.ScaleFont.Font);
            // A single digit gives the line height of the scale labels.
            height += horscasz.Height;


            // calculate horizontal spaces
            float space = DrawMeasuredDataCommand.calcHorizonalSpace(this.axisSet.Vertical1, g);
            // Each vertical axis gets its label width plus 2 mm of padding.
            space += Utility.millimeterToPixel(g, 2);
            width += space;
            space = DrawMeasuredDataCommand.calcHorizonalSpace(this.axisSet.Vertical2, g);
            space += Utility.millimeterToPixel(g, 2);
            width += space;


            // Text height of vertical axis label
            SizeF vp1capstsz = g.MeasureString(this.axisSet.Vertical1.Caption, 
                this.axisSet.Vertical1.CaptionFont.Font);
            float vp1capst = vp1capstsz.Height;

            float vp2capst = 0;
            if (this.axisSet.Vertical2 != null)
            {
                SizeF vp2capstsz = g.MeasureString(this.axisSet.Vertical2.Caption, 
                    this.axisSet.Vertical2.CaptionFont.Font);
                vp2capst = vp2capstsz.Height;
            }
           
            // The vertical captions sit side by side, so only the taller one adds height.
            float vcapst = Math.Max(vp1capst, vp2capst);
            height += vcapst;

            Size outerSize = new Size((int)width, (int)height);            
            // Setting the size only when it differs keeps repeated paints from re-sizing the panel
            // and its scroll range.
            if (!panel.Size.Equals(outerSize))
            {
                panel.Size = outerSize;
            }

            Hashtable result = new DrawMeasuredDataCommand(g, dataPlots, this.activeData, 
                this.graphSetting, this.axisSet, cursor, isPrint).execute();

            // The command reports the plot rectangle under the graphArea key.
            return (RectangleF)result["graphArea"];
        }

        /// <summary>
        /// 画像情報を取得する。
        /// </summary>
        public Bitmap getBitmap()
        {
            // Renders at the panel's current size on a white background, with the cursor of the
            // current mode; the caller owns the returned bitmap.
            Bitmap dest = new Bitmap(panel.Width, panel.Height);
            using (Graphics g = Graphics.FromImage(dest))
            {
                g.FillRectangle(System.Drawing.Brushes.White, 0, 0, dest.Width, dest.Height);
                this.draw(g, GetCurrentCursor(), false);
            }
            return dest;
        }

        #endregion

        #region Cursor

        /// <summary>
        /// Rebuilt by the ActiveData setter for every new active plot.
        /// </summary>
        private DataCursor dataCursor = null;

        /// <summary>
        /// True from a press that found a series to drag until the release.
        /// </summary>
        private bool dataCursorDragging = false;
        private HairLineCursor hairLineCursor;
        private NoneCursor noneCursor;

        /// <summary>
        /// Unlike the paint handler, None yields noneCursor, so bitmap snapshots still get a cursor
        /// object.
        /// </summary>
        public Cursor GetCurrentCursor()
        {
            switch (cursorMode)
            {
                case CursorMode.None: return noneCursor;
                case CursorMode.Hair: return hairLineCursor;
                case CursorMode.Data: return dataCursor;
                default: return null;
            }
        }

        /// <summary>
        /// Holds the channel and series being dragged; they carry over when ActiveData builds a new
        /// cursor.
        /// </summary>
        DataCursorDragger dataCursorDragger;

        /// <summary>
        /// 指定位置に最も近い曲線をアクティブにし、最も近い系列でデータカーソルのドラッグを開始する。
        /// </summary>
        /// <param name="location">パネル上の位置</param>
        public void ReLocateDataCursor(Point location)
        {
            // Any exception leaves the cursor where it was, without a message.
            try
            {
                float nearestLength = float.PositiveInfinity;
                DataPlot nearestPlot = null;
                foreach (DataPlot dp in dataPlots)
                {
                    if (!dp.MeasuredData.TraceSetting.ShowDataCursor) continue;

                    // Same nearest-plot rule as a click: plots that hide their cursor are skipped,
                    // and ties keep the earlier plot.
                    float length = Utility.distance(dp.getNearestPoint(location), location);
                    if (length < nearestLength)
                    {
                        nearestPlot = dp;
                        nearestLength = length;
                    }
                }
                if (nearestPlot != null && !Object.ReferenceEquals(this.activeData, nearestPlot))
                {
                    ActiveData = nearestPlot;
                }

                // If no plot qualified, the active plot may still hide its cursor, and then no
                // drag starts.
                if (!dataCursor.DataPlot.MeasuredData.TraceSetting.ShowDataCursor) return;

                // 各系列のカーソル位置のうち最も近いものを探す
                double nearestDistance = double.MaxValue;
                int nearestSeries = -1;
                // There is one cursor location per vertical axis. Each is a 0..1 graph position
                // mapped into panel pixels through graphArea; for example, area (50,20,400,300)
                // and location (0.5,0.25) give (250,95).
                int seriesCount = dataCursor.DataPlot.AxisSet.VerticalAxes.Count;
                for (int series = 0; series < seriesCount; series++)
                {
                    PointF loc = dataCursor.GetLocation(0, series);
                    PointF onPanel = new PointF(graphArea.X + graphArea.Width * loc.X,
                        graphArea.Y + graphArea.Height * loc.Y);
                    double distance = Utility.distance(location, onPanel);
                    // Series whose location is NaN are skipped.
                    if (!double.IsNaN(distance) && distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearestSeries = series;
                    }
                }

                int dragSeries = 0;
                if (nearestDistance < double.MaxValue && nearestSeries >= 0)
                {
                    dragSeries = nearestSeries;
                    this.dataCursorDragging = true;
                }

                if (this.dataCursorDragging)
                {
                    // Dragging always uses channel 0 and the nearest series, and starts at the
                    // press location.
                    dataCursorDragger.dragStart(dataCursor, 0, dragSeries);
                    dataCursorDragger.moveTo(location);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Data bindings.

        /// <summary>
        /// 測定データへのアクセッサ
        /// </summary>
        public MeasuredData[] MeasuredData
        {
            get { return this.measuredData; }
            set 
            {
                this.measuredData = value;
                // The axis set receives all data sets before any plot is built against it.
                this.axisSet.Data = this.measuredData;

                List<DataPlot> plots = new List<DataPlot>();
                for (int i = 0; i < measuredData.Length; i++ )
                {
                    try
                    {
                        // A data set whose plot cannot be built under the current settings is
                        // dropped and reported only on the console.
                        plots.Add(new DataPlot(this.measuredData[i], this.axisSet));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.StackTrace);
                    }
                }
                dataPlots = plots.ToArray();

                if (dataPlots.Length == 0)
                {
                    // With no plot, the active plot is cleared before the message, and paints draw
                    // nothing.
                    this.ActiveData = null;
                    MessageBox.Show(this, "All of plots of data cannot be displayed in the current setting.",
                                                            Application.ProductName);
                    return;
                }
                // The first plot becomes active; a warning follows if any data set was dropped.
                this.ActiveData = dataPlots[0];
                if (dataPlots.Length != measuredData.Length)
                {
                    MessageBox.Show(this, "Some of plots of data cannot be displayed in the current setting.",
                                                            Application.ProductName);
                }
            }
        }        

        /// <summary>
        /// 描画設定へのアクセッサ
        /// </summary>
        public GraphSetting GraphSetting
        {
            get { return this.graphSetting; }
            set { this.graphSetting = value; }
        }

        public AxisSet AxisSet
        {
            get { return axisSet; }
            set { axisSet = value; }
        }

        /// <summary>
        /// カーソル表示モードへのアクセッサ
        /// </summary>
        public CursorMode CursorMode
        {
            // Write-only; the new mode takes effect on the next input or paint.
            set { cursorMode = value; }
        }

        /// <summary>
        /// アクティブ曲線へのアクセッサ
        /// </summary>
        public DataPlot ActiveData
        {
            get { return this.activeData; }
            set
            {
                this.activeData = value;
                if (dataCursorDragger == null)
                {
                    // A new cursor is made for each active plot; during construction the dragger
                    // is still null, so channel and series start at 0.
                    dataCursor = new DataCursor(this.activeData, 
                        graphSetting.TitleFont, 0, 0);
                }
                else
                {
                    // Keeps the dragged channel and series, so switching plots keeps the selected
                    // series.
                    dataCursor = new DataCursor(this.activeData, 
                        graphSetting.TitleFont, dataCursorDragger.channel, dataCursorDragger.series);
                }

                if(activeData != null)
                {
                    // The form caption names the active plot; with null it keeps its previous
                    // text.
                    this.Text = this.activeData.Name;
                }
            }
        }

        private void setCursorPos(PointF point)
        {
            // Only points inside the unit square count as on the graph; anything else, including
            // NaN or infinity, is stored as NaN.
            if (0 <= point.X && point.X <= 1 && 0 <= point.Y && point.Y <= 1)
            {
                hairLineCursor.Position = point;
                noneCursor.Position = point;
            }
            else
            {
                hairLineCursor.Position = new PointF(float.NaN, float.NaN);
                noneCursor.Position = new PointF(float.NaN, float.NaN);
            }

            // Repaints on every call, so each mouse move redraws the graph.
            this.Invalidate(true);
        }

        // 座標をグラフ上の位置に合わせて正規化する。
        private PointF scalePoint(Point point)
        {
            // Maps panel pixels to 0..1 across the plot area; for example, x 250 in an area
            // starting at 50 and 400 wide gives 0.5. Before the first paint graphArea is empty, so
            // the division yields infinity or NaN.
            return new PointF((point.X - graphArea.X) / graphArea.Width, (point.Y - graphArea.Y) / graphArea.Height);
        }

        /// <summary>
        /// 次の曲線をアクティブにする。
        /// </summary>
        private void selectNextData()
        {
            if (dataPlots.Length > 0)
            {
                DataPlot next = dataPlots[0];
                // Finds the active plot among all but the last and picks its successor; a last or
                // unknown active plot wraps to the first. With three plots, active index 2 gives
                // index 0.
                for (int i = 0; i < dataPlots.Length - 1; i++)
                {
                    if (Object.ReferenceEquals(this.activeData, dataPlots[i]))
                    {
                        next = dataPlots[i + 1];
                    }
                }
                ActiveData = next;
                this.Invalidate(true);
            }
        }

        public bool IsActive
        {
            // Meaningful only for a form shown as an MDI child, since MdiParent is read.
            get { return Object.ReferenceEquals(this.MdiParent.ActiveMdiChild, this); }
        }

        public override string ToString()
        {
            // Appends a marker when this form is the active MDI child.
            if (IsActive)
            {
                return this.Text + " (Active)";
            }
            else
            {
                return this.Text;
            }
        }

        #endregion        

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.ToolStripStatusLabel labelVertical2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphForm));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.labelHorizon = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelVertical1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.outerPanel = new System.Windows.Forms.Panel();
            this.panel = new DoubleBufferedPanel.DoubleBufferedPanel();
            labelVertical2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.outerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.BottomToolStripPanel
            // 
            this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.outerPanel);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(672, 419);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.Size = new System.Drawing.Size(672, 466);
            this.toolStripContainer.TabIndex = 3;
            this.toolStripContainer.TabStop = false;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // statusStrip
            // 
            this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelHorizon,
            this.labelVertical1,
            labelVertical2});
            this.statusStrip.Location = new System.Drawing.Point(0, 25);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusStrip.Size = new System.Drawing.Size(672, 22);
            this.statusStrip.TabIndex = 6;
            this.statusStrip.Text = "statusStrip";
            // 
            // labelHorizon
            // 
            this.labelHorizon.BackColor = System.Drawing.Color.Transparent;
            this.labelHorizon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelHorizon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.labelHorizon.Name = "labelHorizon";
            this.labelHorizon.Size = new System.Drawing.Size(0, 17);
            // 
            // labelVertical1
            // 
            this.labelVertical1.BackColor = System.Drawing.Color.Transparent;
            this.labelVertical1.Name = "labelVertical1";
            this.labelVertical1.Size = new System.Drawing.Size(0, 17);
            // 
            // labelVertical2
            // 
            labelVertical2.BackColor = System.Drawing.Color.Transparent;
            labelVertical2.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            labelVertical2.Name = "labelVertical2";
            labelVertical2.Size = new System.Drawing.Size(0, 17);
            // 
            // outerPanel
            // 
            this.outerPanel.AutoScroll = true;
            this.outerPanel.Controls.Add(this.panel);
            this.outerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outerPanel.Location = new System.Drawing.Point(0, 0);
            this.outerPanel.Name = "outerPanel";
            this.outerPanel.Size = new System.Drawing.Size(672, 419);
            this.outerPanel.TabIndex = 0;
            // 
            // panel
            // 
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Margin = new System.Windows.Forms.Padding(0);
            this.panel.Name = "innerPanel";
            this.panel.Size = new System.Drawing.Size(54, 41);
            this.panel.TabIndex = 5;
            // 
            // GraphForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(672, 466);
            this.Controls.Add(this.toolStripContainer);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "GraphForm";
            this.Text = "GraphForm";
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.outerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        private System.ComponentModel.Container components = null;

        private ToolStripContainer toolStripContainer;
        private StatusStrip statusStrip;
        private Panel outerPanel;
        private DoubleBufferedPanel.DoubleBufferedPanel panel;
        private ToolStripStatusLabel labelHorizon;
        private ToolStripStatusLabel labelVertical1;

        /// <summary>
        /// Plots built from measuredData; the array may be shorter if some failed, and is null
        /// before loading or after a paint error.
        /// </summary>
        private MeasuredData[] measuredData = null;
        private DataPlot[] dataPlots = null;
        private DataPlot activeData = null;

        private GraphSetting graphSetting = null;
        private AxisSet axisSet = null;
        /// <summary>
        /// Plot rectangle from the last paint, in panel pixels.
        /// </summary>
        private RectangleF graphArea;

        /// <summary>
        /// Replaced by the constructor argument.
        /// </summary>
        private CursorMode cursorMode = CursorMode.Data;

	}

}
