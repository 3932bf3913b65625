/*
 * Holds how one measurement's traces are drawn: an enable switch, a color and whole-number pen
 * width for the first-axis series and for the second-axis series, and a data cursor flag.
 * DrawMeasuredDataCommand reads Color1/Width1 for the first series and Color2/Width2 for the
 * second. The default constructor uses the first two table colors and width 1.
 */
using System.Drawing;

namespace GraphLib
{
    public class TraceSetting
    {
        /// <summary>
        /// Public and static, so the array is shared by every instance and can be changed by any
        /// code. Only entries 0 and 1 are read here, by the default constructor.
        /// </summary>
        public static Color[] DefaultColorTable = {
                                                      Color.Red, Color.Blue, Color.Gold, Color.Green, Color.Brown, Color.Violet,
                                                      Color.Black, Color.AntiqueWhite, Color.DeepPink,
                                                      Color.Gray, Color.Cyan, Color.DarkOrange, Color.ForestGreen, Color.Yellow,
                                                      Color.Honeydew, Color.Khaki, Color.LemonChiffon, Color.Magenta
                                                  };

        bool enable;
        Color color1;
        int width1;
        Color color2;
        int width2;
        bool showDataCursor;

        public bool Enable
        {
            get { return this.enable; }
            set { this.enable = value; }
        }

        public Color Color1
        {
            get { return this.color1; }
            set { this.color1 = value; }
        }

        public int Width1
        {
            get { return this.width1; }
            set { this.width1 = value; }
        }

        public Color Color2
        {
            get { return this.color2; }
            set { this.color2 = value; }
        }

        public int Width2
        {
            get { return this.width2; }
            set { this.width2 = value; }
        }

        public bool ShowDataCursor
        {
            get { return this.showDataCursor; }
            set { this.showDataCursor = value; }
        }

        public TraceSetting()
        {
            enable = true;
            color1 = DefaultColorTable[0];
            width1 = 1;
            color2 = DefaultColorTable[1];
            width2 = 1;
            showDataCursor = false;
        }

        /// <summary>
        /// Both constructors start with the data cursor off; only the ShowDataCursor setter turns
        /// it on.
        /// </summary>
        public TraceSetting(bool enable, Color color1, int width1, Color color2, int width2)
        {
            this.enable = enable;
            this.color1 = color1;
            this.width1 = width1;
            this.color2 = color2;
            this.width2 = width2;
            showDataCursor = false;
        }
    }
}
