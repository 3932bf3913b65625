/*
 * Renders one measurement graph onto a Graphics surface in a single execute call. execute converts
 * the configured width and height to pixels and grows them by the measured heights of the text
 * rows and the room for axis captions and tick labels. It then builds a rectangle of that size at
 * the origin. drawInfo draws the text rows and cuts them out of the rectangle, the axis captions
 * are drawn in what remains, calcSpace removes the caption and label room, and drawGraphArea
 * paints the final plot area. Because the growing and the cutting are computed separately, the two
 * must stay in step. The plot area is returned in a Hashtable under "graphArea".
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GraphLib
{
    /// <summary>
    /// 測定データを描画するコマンドクラスを担うクラス
    /// </summary>
    public class DrawMeasuredDataCommand : Command
    {
        /// <summary>
        /// 描画対象の Graphics オブジェクト
        /// </summary>
        private Graphics graphics;

        /// <summary>
        /// データ出力用フォーマットリーダーが出力するデータリスト
        /// </summary>
        private DataPlot[] dataPlots;

        /// <summary>
        /// アクティブなデータ
        /// </summary>
        private DataPlot activeData;
        
        /// <summary>
        /// グラフの設定情報
        /// </summary>
        private GraphSetting graphSetting;

        /// <summary>
        /// 座標軸の設定情報
        /// </summary>
        private AxisSet axisSet;

        /// <summary>
        /// カーソル
        /// </summary>
        private Cursor cursor;

        /// <summary>
        /// 印刷時の処理を行っているかどうか
        /// </summary>
        private bool isPrint;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="graphics">描画対象の Graphics オブジェクト</param>
        /// <param name="dataPlots">描画する対象となるデータ板の配列</param>
        /// <param name="activeData">有効なデータ板</param>
        /// <param name="graphSetting">グラフの設定情報</param>
        /// <param name="axisSet">座標軸の設定情報</param>
        /// <param name="cursor">カーソル</param>
        public DrawMeasuredDataCommand(Graphics graphics, DataPlot[] dataPlots, DataPlot activeData, 
            GraphSetting graphSetting, AxisSet axisSet, Cursor cursor, bool isPrint)
             : base()
        {


            // The constructor only stores references; nothing is measured or drawn until execute.
            // isPrint is passed to Utility.getWidth for every pen width chosen in this class.
            this.graphics = graphics;
            this.graphSetting = graphSetting;
            this.axisSet = axisSet;
            this.dataPlots = dataPlots;
            this.activeData = activeData;
            this.cursor = cursor;
            this.isPrint = isPrint;
        }

        /// <summary>
        /// バージョン10で追加されたコメント等を表示するための文字列を構成する
        /// </summary>
        /// <param name="showSetting"></param>
        /// <param name="data"></param>
        /// <returns>文字列</returns>
        public static String ConstructOtherParamsString(GraphSetting.ShowSetting showSetting, MeasuredData data)
        {
            //今回の表示用文字列を初期化
            String otherParams = "";


            //振動子の振幅
            if (showSetting.OscAmplitude)
            {
                // Each enabled item is appended with two trailing spaces, in a fixed order. The
                // result is one string that DrawString later wraps to the rectangle width. With
                // only OscAmplitude (0.5) and Ch1Range (0) enabled it reads "OSC amplitude =
                // 0.5Vpeak  CH1 range: AUTO  ". With nothing enabled it is empty.
                otherParams = otherParams + String.Format("OSC amplitude = {0}Vpeak  ", data.Parameter.OscAmplitude);
            }


            //DCバイアス
            if (showSetting.OscDcBias)
            {
                otherParams = otherParams + String.Format("OSC DC bias = {0}V  ", data.Parameter.OscDcBias);
            }


            //発振振動子の波形
            if (showSetting.OscWave)
            {
                String[] waves = { "SIN", "SQR", "TRI" };
                // The waveform value is cast to int and used directly as an index into SIN, SQR,
                // TRI, so it has to convert to 0, 1 or 2.
                otherParams = otherParams + String.Format("OSC waveform: {0}  ", waves[(int)data.Parameter.OscWave]);
            }


            //掃引の最小周波数
            if (showSetting.SweepMinFrequency)
            {
                otherParams = otherParams + String.Format("Sweep minimum frequency = {0}Hz  ", data.Parameter.SweepMinFrequency);
            }


            //掃引の最大周波数
            if (showSetting.SweepMaxFrequency)
            {
                otherParams = otherParams + String.Format("Sweep maximum frequency = {0}Hz  ", data.Parameter.SweepMaxFrequency);
            }


            //掃引の周波数分解能
            if (showSetting.SweepResolution)
            {
                otherParams = otherParams + String.Format("Sweep resolution = {0}  ", data.Parameter.Sweep);
            }


            //積分の周期数
            if (showSetting.IntegrationPeriod)
            {
                otherParams = otherParams + String.Format("Integration period = {0}  ", data.Parameter.Integration);
            }


            //遅延時間
            if (showSetting.DelayTime)
            {
                // One switch controls both the start delay entry and the delay entry.
                otherParams = otherParams + String.Format("Start delay time = {0}  ", data.Parameter.StartDelay);
                otherParams = otherParams + String.Format("Delay time = {0}  ", data.Parameter.Delay);
            }


            //高調波解析の次数
            if (showSetting.HarmonicOrder)
            {
                otherParams = otherParams + String.Format("Order of harmonic analysis = {0}  ", data.Parameter.HarmonicOrder);
            }


            //測定モード
            if (showSetting.MeasureMode)
            {
                String MeasureMode = "";
                // Modes other than 0, 1 and 2 leave the text empty, giving just "Measure mode: ".
                switch (data.Parameter.MeasurementMode)
                {
                    case 0:
                        MeasureMode = "CH1&CH2";
                        break;
                    case 1:
                        MeasureMode = "CH1&OSC";
                        break;
                    case 2:
                        MeasureMode = "OSC&CH2";
                        break;
                }
                otherParams = otherParams + String.Format("Measure mode: {0}  ", MeasureMode);
            }


            //自動積分設定
            if (showSetting.AutoIntegration)
            {
                // Any value other than SwitchMode.ON is shown as OFF, here and in the switches
                // that follow.
                otherParams = otherParams + String.Format("Auto integration: {0}  ", (data.Parameter.AutoIntegration == MeasuredDataParameter.SwitchMode.ON ? "ON" : "OFF"));
            }


            //振幅圧縮
            if (showSetting.AmplitudeCompression)
            {
                otherParams = otherParams + String.Format("Amplitude compression: {0}  ", (data.Parameter.AmplitudeCompression == MeasuredDataParameter.SwitchMode.ON ? "ON" : "OFF"));
            }

            //スロースイープ
            if (showSetting.SlowSweep)
            {
                otherParams = otherParams + String.Format("Slow sweep: {0}  ", (data.Parameter.SlowSweep == MeasuredDataParameter.SwitchMode.ON ? "ON" : "OFF"));
            }


            //電圧の傾き補正
            if (showSetting.VoltSlopCorr)
            {
                otherParams = otherParams + String.Format("Voltage slope correction: {0}  ", (data.Parameter.VoltageSlopeCorrection == MeasuredDataParameter.SwitchMode.ON ? "ON" : "OFF"));
            }


            //CH1のレンジ
            if (showSetting.Ch1Range)
            {
                // A range of 0 is shown as AUTO. Any other value is printed with a V suffix, e.g.
                // 5 gives "5V".
                otherParams = otherParams + String.Format("CH1 range: {0}  ", (data.Parameter.Ch1Range == 0 ? "AUTO" : data.Parameter.Ch1Range.ToString() + "V"));
            }


            //CH2のレンジ
            if (showSetting.Ch2Range)
            {
                otherParams = otherParams + String.Format("CH2 range: {0}  ", (data.Parameter.Ch2Range == 0 ? "AUTO" : data.Parameter.Ch2Range.ToString() + "V"));
            }


            //DCバイアスの出力ポート
            if (showSetting.BiasOutputConnector)
            {
                // The last entry has no trailing spaces. Any connector mode other than OSC is
                // shown as REAR.
                otherParams = otherParams + String.Format("DC bias output: {0}", (data.Parameter.BiasOutputConnector == MeasuredDataParameter.BiasOutputConnectorMode.OSC ? "OSC" : "REAR"));
            }

            return otherParams;

        }
        
        /// <summary>
        /// 情報を描画
        /// </summary>
        /// <param name="g">グラフの描画情報</param>
        /// <param name="rect">描画対象の領域</param>
        private void drawInfo(GraphSetting g, ref RectangleF rect, MeasuredData data)
        {
            // whole keeps the incoming rectangle. rect is shrunk in place: from the top for the
            // date and file name row, the data title and the title, and from the bottom for the
            // parameter text. execute continues with the shrunk value.
            RectangleF whole = rect;
            GraphSetting.ShowSetting showSetting = g.getShowSetting();

            //日付とファイル名の描画
            StringFormat format = new StringFormat();
            // The date is right-aligned and the file name left-aligned against the same top edge,
            // so the two share one row.
            if (showSetting.Date)
            {

                using (Brush brush = new SolidBrush(g.DateFont.Color))
                {
                    string value = String.Format("Time when data generated: {0}", data.Parameter.getDataTime());
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Near;
                    graphics.DrawString(value, g.DateFont.Font, brush, rect, format);
                }
            }
            if (showSetting.FileName)
            {
                using (Brush brush = new SolidBrush(g.FileNameFont.Color))
                {
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;
                    // The name shown is always activeData's, whatever measurement is passed;
                    // execute passes activeData's own.
                    graphics.DrawString(activeData.Name, g.FileNameFont.Font, brush, rect, format);
                }
            }
            // The shared row takes the taller of the two texts, and a hidden one counts as 0. The
            // date text is rebuilt only for measuring, so it has to match the drawn string for the
            // row to fit.
            if (showSetting.Date || showSetting.FileName)
            {
                float dateHeight = 0;
                float fileNameHeight = 0;
                if (showSetting.Date)
                {
                    string value = String.Format("Time when data generated: {0}", data.Parameter.getDataTime());
                    SizeF textSize = graphics.MeasureString(value, g.DateFont.Font);
                    dateHeight = textSize.Height;
                }
                if (showSetting.FileName)
                {
                    SizeF textSize = graphics.MeasureString(activeData.Name, g.FileNameFont.Font);
                    fileNameHeight = textSize.Height;
                }
                float dateLineHeight = Math.Max(dateHeight, fileNameHeight);
                // The row is cut from rect's top: Y moves down and Height shrinks by the same
                // amount, so the bottom edge stays where it was.
                rect.Y += dateLineHeight;
                rect.Height -= dateLineHeight;
            }

            //データ用タイトル描画
            if (showSetting.DataTitle)
            {
                using (Brush brush = new SolidBrush(g.DataTitleFont.Color))
                {
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;
                    string value = String.Format("Title of data: {0}", data.Parameter.DataTitle);
                    graphics.DrawString(value, g.DataTitleFont.Font, brush, rect, format);
                    SizeF textSize = graphics.MeasureString(value, g.DataTitleFont.Font);
                    // The data title row sits under the date row, and rect moves down past it.
                    rect.Y += textSize.Height;
                    rect.Height -= textSize.Height;
                }
            }

            //タイトルの描画
            using (Brush brush = new SolidBrush(g.TitleFont.Color))
            {
                float titleHeight = graphics.MeasureString(g.Title, g.TitleFont.Font).Height;
                // The title is centered in the band between whole's top and rect's current top. If
                // the title is taller than that band, rect's top is pushed down so the band equals
                // the title height. For example, rows using 30 with a 40-high title move rect's
                // top to whole.Y + 40.
                if (titleHeight > whole.Height - rect.Height)
                {
                    rect.Y = whole.Y + titleHeight;
                    rect.Height = whole.Height - titleHeight;
                }
                RectangleF titleRect = new RectangleF(whole.X, whole.Y, whole.Width, whole.Height - rect.Height);
                // The band has zero height only when no row above was shown and the title measured
                // 0 high. In that case the title is anchored to the top instead of centered.
                if (titleRect.Height != 0)
                {
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    graphics.DrawString(g.Title, g.TitleFont.Font, brush, titleRect, format);
                }
                else
                {
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Near;
                    graphics.DrawString(g.Title, g.TitleFont.Font, brush, titleRect, format);
                }
            }


            //add777アプリ用追加文字列描画
            if(g.OtherFont != null){
                // The parameter text is bottom-aligned in rect and wrapped to its width. Its
                // wrapped height, measured with the same width and format, is then cut from rect's
                // bottom while the top stays put.
                using(Brush brush = new SolidBrush(g.OtherFont.Color)){
                    String otherParams = ConstructOtherParamsString(showSetting, data);
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Far;
                    graphics.DrawString(otherParams, g.OtherFont.Font, brush, rect, format);
                    
                    SizeF otherSize = graphics.MeasureString(otherParams, g.OtherFont.Font , (int)rect.Width, format);
                    rect.Height -= otherSize.Height;

                    //product名，バージョンを表示する
                    if(showSetting.ProductName){
                        // The product line is drawn bottom-aligned in the already shortened rect,
                        // so it lands directly above the parameter text; it is then cut off as
                        // well. format still carries the bottom alignment set above.
                        String formatVersion = String.Format("product name: {0}  version: {1}", data.Header.ProductName ,data.Header.FormatVersion);
                        graphics.DrawString(formatVersion, g.OtherFont.Font, brush, rect, format);

                        otherSize = graphics.MeasureString(formatVersion, g.OtherFont.Font);
                        rect.Height -= otherSize.Height;                        
                    }

                }
            }
            // One StringFormat serves every section, which is why each section sets its own
            // alignment before drawing.
            format.Dispose();
        }

        /// <summary>
        /// 軸タイトルを描画
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="rect"></param>
        private void drawAxisCaption(Axis axis, RectangleF rect)
        {
            // A null axis, such as an absent second vertical axis, draws no caption.
            if (axis == null)
            {
                return;
            }
            using (Brush brush = new SolidBrush(axis.CaptionFont.Color))
            {
                StringFormat format = new StringFormat();
                // The first vertical caption sits at the top-left and the second at the top-right,
                // 2 units in from the edge, both lifted by 2. The horizontal caption is centered
                // on the bottom edge. These are the strips calcSpace later reserves.
                switch (axis.Type)
                {
                    case Axis.AxisType.Vertical1:
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Near;
                        rect.Y += -2;
                        break;
                    case Axis.AxisType.Vertical2:
                        format.Alignment = StringAlignment.Far;
                        format.LineAlignment = StringAlignment.Near;
                        rect.Y += -2;
                        rect.X -= 2;
                        break;
                    case Axis.AxisType.Horizon:
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Far;
                        break;
                }
                string text = axis.Caption;
                // The unit depends on the active measurement and on graphSetting.IsUnitGain. A
                // non-empty unit is added in brackets, e.g. caption Level and unit V give "Level
                // [V]".
                string unit = axis.getUnit(activeData.MeasuredData, graphSetting.IsUnitGain);
                if (unit != "")
                {
                    text = String.Format("{0} [{1}]", text, unit);
                }
                graphics.DrawString(text, axis.CaptionFont.Font, brush, rect, format);
                format.Dispose();
            }
        }

        /// <summary>
        /// スケールを描画
        /// </summary>
        /// <param name="axis">座標軸</param>
        /// <param name="rect">描画領域</param>
        private void drawScale(Axis axis, RectangleF rect)
        {
            PointF origine = new PointF(rect.X, rect.Y);
            PointF direction = new PointF(0.0f, 0.0f);
            float mh = Utility.millimeterToPixel(graphics, axis.MarginHigh);
            float ml = Utility.millimeterToPixel(graphics, axis.MarginLow);
            // l starts as minus both margins in pixels and then has the side length added, leaving
            // the usable span. For example, height 300 with converted margins 10 and 20 gives l =
            // 270.
            float l = -(mh + ml);
            Axis.AxisType type = axis.Type;
            switch (type)
            {
                case Axis.AxisType.Vertical1:
                    // The drawn side length, converted by pixelToMillimeter, is written into the
                    // Axis object itself, so drawing changes the axis.
                    axis.Length = Utility.pixelToMillimeter(graphics, rect.Height);
                    direction.Y = -1;
                    l += rect.Height;
                    // The origin Y becomes rect.Y + mh + l, which equals rect.Bottom - ml, the low
                    // end of a vertical axis. Ticks grow upward from there because direction Y is
                    // -1.
                    origine.Y += mh + l;
                    break;
                case Axis.AxisType.Vertical2:
                    axis.Length = Utility.pixelToMillimeter(graphics, rect.Height);
                    direction.Y = -1;
                    l += rect.Height;
                    // The second vertical axis runs along rect's right edge.
                    origine.X = rect.Right;
                    origine.Y += mh + l;
                    break;
                case Axis.AxisType.Horizon:
                    axis.Length = Utility.pixelToMillimeter(graphics, rect.Width);
                    direction.X = 1;
                    l += rect.Width;
                    // The horizontal axis starts at the bottom-left, moved right by the low
                    // margin, and grows rightward.
                    origine.Y = rect.Bottom;
                    origine.X += ml;
                    break;
                default:
                    break;
            }

            Pen penLine = new Pen(Color.Black, Utility.getWidth(1, isPrint));
            Pen penGrid = new Pen(axis.GridColor, Utility.getWidth(axis.GridWidth, isPrint));
            Font font = axis.ScaleFont.Font;
            using (Brush brush = new SolidBrush(axis.ScaleFont.Color))
            {
                Scale scale = axis.Scale;
                RectangleF gridArea = rect;
                // RectangleF.Contains excludes the right and bottom edges. Growing the test area
                // by one lets ticks that land exactly on those edges still be drawn.
                gridArea.Width += 1;
                gridArea.Height += 1;
                
                foreach (double value in scale)
                {
                    // Each scale value is normalized and placed along the axis. With l = 270, a
                    // value normalizing to 0.5 sits 135 from the origin, upward for vertical axes.
                    float delta = (float)scale.normalize(value) * l;
                    PointF tick =
                        new PointF(origine.X + direction.X * delta,
                                   origine.Y + direction.Y * delta);
                    // A value whose tick falls outside the plot area is skipped entirely: no grid
                    // line, tick mark or label.
                    if (gridArea.Contains(tick))
                    {

                        //グリッド描画
                        if (axis.GridVisible )
                        {
                            // Grid lines span the whole of rect, across the axis direction.
                            if (axis.Type == Axis.AxisType.Horizon)
                            {
                                graphics.DrawLine(penGrid, tick.X, rect.Top, tick.X, rect.Bottom);
                            }
                            else
                            {
                                graphics.DrawLine(penGrid, rect.Left, tick.Y, rect.Right, tick.Y);
                            }
                        }

                        //目盛り線描画
                        float length = Utility.millimeterToPixel(graphics, 2.0f);
                        // Tick marks are 2 mm long via millimeterToPixel and point into the plot:
                        // right from the first vertical axis, left from the second, and up from
                        // the horizontal axis.
                        switch (type)
                        {
                            case Axis.AxisType.Vertical1:
                                graphics.DrawLine(penLine, tick.X, tick.Y, tick.X + length, tick.Y);
                                break;
                            case Axis.AxisType.Vertical2:
                                graphics.DrawLine(penLine, tick.X, tick.Y, tick.X - length, tick.Y);
                                break;
                            case Axis.AxisType.Horizon:
                                graphics.DrawLine(penLine, tick.X, tick.Y, tick.X, tick.Y - length);
                                break;
                        }

                        //数値描画
                        string text = axis.formatValue(value);
                        SizeF textSize = graphics.MeasureString(text, font);
                        // Subtracting the font's descent share of the line height centers the
                        // label on the glyphs above the baseline. For example, a 20-high line with
                        // descent 200 of em 1000 becomes 16, so the label top sits 8 above the
                        // tick.
                        textSize.Height -= textSize.Height * font.FontFamily.GetCellDescent(FontStyle.Regular) / font.FontFamily.GetEmHeight(FontStyle.Regular);
                        // Labels are placed outside the plot, 1 unit off the tick: left of the
                        // first vertical axis, right of the second, and below the horizontal axis.
                        switch (axis.Type)
                        {
                            case Axis.AxisType.Vertical1:
                                graphics.DrawString(text, font, brush, tick.X - textSize.Width - 1.0f, tick.Y - textSize.Height / 2);
                                break;
                            case Axis.AxisType.Vertical2:
                                graphics.DrawString(text, font, brush, tick.X + 1.0f, tick.Y - textSize.Height / 2);
                                break;
                            case Axis.AxisType.Horizon:
                                graphics.DrawString(text, font, brush, tick.X - textSize.Width / 2, tick.Y + 1.0f);
                                break;
                        }
                    }
                }
            }
            // The pens are created outside a using block and released here. The font belongs to
            // axis.ScaleFont and is not disposed.
            penLine.Dispose();
            penGrid.Dispose();
        }

        /// <summary>
        /// 座標軸の銘や数値を書くスペースを計算し，指定の領域の幅と高さを減ずる
        /// </summary>
        /// <param name="rect"></param>
        private void calcSpace(ref RectangleF rect)
        {
            SizeF size;
            //描画領域の高さを削減
            size = graphics.MeasureString(axisSet.Horizontal.Caption, axisSet.Horizontal.CaptionFont.Font);
            rect.Height -= size.Height;
            size = graphics.MeasureString("0", axisSet.Horizontal.ScaleFont.Font);
            rect.Height -= size.Height;

            //描画領域の幅と起点を修正
            float hLeft = calcHorizonalSpace(axisSet.Vertical1, graphics);
            hLeft += Utility.millimeterToPixel(graphics, 2);
            // The left side loses the widest first-axis label plus 2 mm, and X moves right by the
            // same amount.
            rect.X += hLeft;
            rect.Width -= hLeft;
            // The 2 mm gap is kept on the right even without a second vertical axis, since
            // calcHorizonalSpace returns 0 for null.
            float hRight = calcHorizonalSpace(axisSet.Vertical2, graphics);
            hRight += Utility.millimeterToPixel(graphics, 2);
            rect.Width -= hRight;

            //Verticalを修正
            size = graphics.MeasureString(axisSet.Vertical1.Caption, axisSet.Vertical1.CaptionFont.Font);
            float vt = size.Height;
            float vb = 0;
            if (axisSet.Vertical2 != null)
            {
                size = graphics.MeasureString(axisSet.Vertical2.Caption, axisSet.Vertical2.CaptionFont.Font);
                vb = size.Height;
            }
            float v = Math.Max(vt, vb);
            rect.Y += v;
            rect.Height -= v;
        }

        /// <summary>
        /// 垂直方向に配置されている座標軸が横方向にとる距離を求める
        /// </summary>
        /// <param name="verticalAxis"> 垂直方向に配置される座標軸 </param>
        /// <param name="graphics"> 描写対象 </param>
        /// <returns> 必要な距離 </returns>
        public static float calcHorizonalSpace(Axis verticalAxis, Graphics graphics)
        {
            // Returns the width of the widest formatted tick label, in graphics units. It returns
            // 0 when the axis is null or its scale yields no values.
            float hSpace = 0;
            if (verticalAxis != null)
            {
                foreach (double value in verticalAxis.Scale)
                {
                    string text = verticalAxis.formatValue(value);
                    SizeF size = graphics.MeasureString(text, verticalAxis.ScaleFont.Font);
                    if (size.Width > hSpace)
                    {
                        hSpace = size.Width;
                    }

                }
            }
            return hSpace;
        }

        /// <summary>
        /// 座標軸，スケール，値線，波形を描画する
        /// </summary>
        /// <param name="rect"></param>
        public void drawGraphArea(RectangleF rect)
        {
            //背景を描画
            using (Brush brush = new SolidBrush(graphSetting.Color))
            {
                // The background fills rect even when there is no active measurement, and the
                // frame at the end is drawn in both cases.
                graphics.FillRectangle(brush, rect);
            }
            if (activeData != null)
            {
                //目盛と格子線を描画
                if (axisSet.Horizontal != null)
                {
                    // The horizontal grid and ticks go first, so the traces drawn afterward lie on
                    // top of them.
                    drawScale(axisSet.Horizontal, rect);
                }
                if (axisSet.Vertical1 != null)
                {
                    drawScale(axisSet.Vertical1, rect);

                    // Traces are clipped to the plot area and drawn with HighSpeed smoothing and a
                    // half-pixel offset. These settings are reset after the loop, so the second
                    // axis scale, the cursor and the frame are drawn without them.
                    graphics.SetClip(rect);
                    graphics.SmoothingMode = SmoothingMode.HighSpeed;
                    graphics.PixelOffsetMode = PixelOffsetMode.Half;
                    foreach (DataPlot data in dataPlots)
                    {
                        // Disabled traces are skipped. Each enabled plot draws its first series
                        // with Color1 and Width1.
                        TraceSetting traceSetting = data.MeasuredData.TraceSetting;
                        if (traceSetting.Enable)
                        {
                            using (Pen penTrace = new Pen(traceSetting.Color1, traceSetting.Width1))
                            {
                                data.draw(graphics, penTrace, 0, 0, rect);
                            }
                        }
                    }
                    graphics.SmoothingMode = SmoothingMode.None;
                    graphics.PixelOffsetMode = PixelOffsetMode.None;
                    graphics.ResetClip();

                }
                // Second-axis series use Color2 and Width2, and are drawn only when this command's
                // axis set has a second vertical axis.
                if (axisSet.Vertical2 != null)
                {
                    drawScale(axisSet.Vertical2, rect);

                    graphics.SetClip(rect);
                    graphics.SmoothingMode = SmoothingMode.HighSpeed;
                    graphics.PixelOffsetMode = PixelOffsetMode.Half;
                    foreach (DataPlot data in dataPlots)
                    {
                        TraceSetting traceSetting = data.MeasuredData.TraceSetting;
                        if (traceSetting.Enable)
                        {
                            using (Pen penTrace = new Pen(traceSetting.Color2, traceSetting.Width2))
                            {
                                data.draw(graphics, penTrace, 0, 1, rect);
                            }
                        }
                    }
                    graphics.SmoothingMode = SmoothingMode.None;
                    graphics.PixelOffsetMode = PixelOffsetMode.None;
                    graphics.ResetClip();
                }

                //カーソルを描画
                if (cursor != null)
                {
                    // The cursor is drawn after all traces so it stays on top of them.
                    cursor.draw(graphics, rect);
                }
            }

            //枠を描画
            using (Pen penLine = new Pen(Color.Black, Utility.getWidth(2, isPrint)))
            {
                // The frame width goes through Utility.getWidth together with isPrint.
                graphics.DrawRectangle(penLine, rect.X, rect.Y, rect.Width, rect.Height);
            }

        }

        /// <summary>
        /// 測定データを描画する
        /// </summary>
        /// <returns></returns>
        public Hashtable execute()
        {
            //描画サイズ決定

            float width = Utility.millimeterToPixel(graphics, graphSetting.Width);
            // width and height start as the configured plot size in pixels. The rest of this
            // method adds the rows and strips that drawInfo and calcSpace later take away again.
            float height = Utility.millimeterToPixel(graphics, graphSetting.Height);

            //バージョン11に含まれていた０に設定可能なパラメータの文字列を表示するかどうかを取得
            GraphSetting.ShowSetting showSetting = graphSetting.getShowSetting();

            // The date and file name row adds the taller of its two texts, matching drawInfo's
            // shared row.
            if (activeData != null && (showSetting.Date || showSetting.FileName))
            {
                float dateHeight = 0;
                float fileNameHeight = 0;
                if (showSetting.Date)
                {
                    //文字列の構成
                    string value = String.Format("Time when data generated: {0}", activeData.MeasuredData.Parameter.getDataTime());
                    SizeF textSize = graphics.MeasureString(value, graphSetting.DateFont.Font);
                    dateHeight = textSize.Height;
                }
                if (showSetting.FileName)
                {
                    SizeF textSize = graphics.MeasureString(activeData.Name, graphSetting.FileNameFont.Font);
                    fileNameHeight = textSize.Height;
                }
                // For example, a 14-high date and an 18-high file name add 18.
                height += Math.Max(dateHeight, fileNameHeight);
            }
            if (activeData != null && showSetting.DataTitle)
            {
                string dataTitle = String.Format("Title of data : {0}", activeData.MeasuredData.Parameter.DataTitle);
                SizeF textSize = graphics.MeasureString(dataTitle, graphSetting.DataTitleFont.Font);
                height += textSize.Height;
            }
            float titleHeight = graphics.MeasureString(graphSetting.Title, graphSetting.TitleFont.Font).Height;
            // height minus the configured height is the room already added above the plot. A
            // taller title replaces that room with its own height, as drawInfo does.
            if (titleHeight > height - Utility.millimeterToPixel(graphics, graphSetting.Height))
            {
                height = Utility.millimeterToPixel(graphics, graphSetting.Height) + titleHeight;
            }

            // The parameter text is measured wrapped at the current width, with the same bottom
            // alignment drawInfo uses.
            if (activeData != null && graphSetting.OtherFont != null)
            {

                
                //文字列の長さを調べるために，パラメータで表示するべき文字列を今回分とバージョン分構成する
                String otherParams = ConstructOtherParamsString(showSetting, activeData.MeasuredData);

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Far;
                //今回分
                SizeF textSize = graphics.MeasureString(otherParams, graphSetting.OtherFont.Font, (int)width, format);
                height += textSize.Height;

                //バージョン分
                String firstLine = String.Format("product name: {0}  version: {1}",activeData.MeasuredData.Header.ProductName,activeData.MeasuredData.Header.FormatVersion);
                textSize = graphics.MeasureString(firstLine, graphSetting.OtherFont.Font);
                height += textSize.Height;
                format.Dispose();

            }

            //高さの大きさと幅の大きさを修正
            SizeF size;
            // This is the caption and label room that calcSpace removes again. Horizontal and
            // Vertical1 are used without null checks, so both must be set.
            size = graphics.MeasureString(axisSet.Horizontal.Caption, axisSet.Horizontal.CaptionFont.Font);
            height += size.Height;
            size = graphics.MeasureString("0", axisSet.Horizontal.ScaleFont.Font);
            height += size.Height;

            float hLeft = calcHorizonalSpace(axisSet.Vertical1, graphics);
            hLeft += Utility.millimeterToPixel(graphics, 2);
            width += hLeft;
            float hRight = calcHorizonalSpace(axisSet.Vertical2, graphics);
            hRight += Utility.millimeterToPixel(graphics, 2);
            width += hRight;
            //Verticalを修正
            size = graphics.MeasureString(axisSet.Vertical1.Caption, axisSet.Vertical1.CaptionFont.Font);
            float vt = size.Height;
            float vb = 0;
            if (axisSet.Vertical2 != null)
            {
                size = graphics.MeasureString(axisSet.Vertical2.Caption, axisSet.Vertical2.CaptionFont.Font);
                vb = size.Height;
            }
            float v = Math.Max(vt, vb);
            // Adds the taller of the two vertical captions, matching the top strip calcSpace
            // removes.
            height += v;


            //描画
            RectangleF rect = new RectangleF(0, 0, width, height);
            // Without an active measurement no text or captions are drawn, yet calcSpace still
            // removes their room. Only the background and frame then appear, in the reduced area.
            if (activeData != null)
            {

                //データ処理系

                //情報描画
                drawInfo(graphSetting, ref rect, activeData.MeasuredData);

                //軸タイトル描画
                drawAxisCaption(axisSet.Horizontal, rect);
                // Captions are drawn in the rectangle left by drawInfo, before calcSpace shrinks
                // it, so they land in the strips calcSpace reserves.
                drawAxisCaption(axisSet.Vertical1, rect);
                drawAxisCaption(axisSet.Vertical2, rect);
            }
            //描画領域を修正
            calcSpace(ref rect);

            //描画
            RectangleF graphArea = rect;
            drawGraphArea(rect);

            Hashtable result = new Hashtable();
            // graphArea is the plot rectangle left after calcSpace, in the drawing surface's
            // coordinates.
            result["graphArea"] = graphArea;

            return result;
        }
    }
}
