using System.Drawing;

namespace GraphLib
{
    /// <summary>
    /// フォントとその色を保持するクラスです。
    /// </summary>
    public class FontSetting
    {
        /// <summary>
        /// フォント
        /// </summary>
        private Font font;

        /// <summary>
        /// 文字の色
        /// </summary>
        private Color color;

        /// <summary>
        /// フォントと色を指定して、インスタンスを初期化します。
        /// </summary>
        /// <param name="font">フォント</param>
        /// <param name="color">文字の色</param>
        public FontSetting(Font font, Color color)
        {
            // Only the caller's Font reference is kept, and this class never disposes it, so the
            // caller keeps ownership of the font.
            this.font = font;
            this.color = color;
        }

        /// <summary>
        /// フォントを取得します。
        /// </summary>
        public Font Font
        {
            get { return this.font; }
        }

        /// <summary>
        /// 文字の色を取得します。
        /// </summary>
        public Color Color
        {
            get { return this.color; }
        }
    }
}
