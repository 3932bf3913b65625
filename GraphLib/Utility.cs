/*
 * Static helpers for graph drawing and settings. They convert between pixels and millimetres using
 * the horizontal DPI of a Graphics, format numbers for CSV or with SI prefixes, and parse text
 * leniently. They also open font and colour dialogs and do small geometry and array tasks. The
 * only shared state is the read-only prefix table, which formatValueWithPrefix reads after
 * flooring the exponent with truncate.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GraphLib
{
	/// <summary>
	///グラフ描画のための汎用的なメソッドを持つユーティリティクラス
	/// </summary>
	public abstract class Utility
	{
		// 乗数のシンボル
		private static readonly string[] units = { "f", "p", "n", "u", "m", "",  "k", "M", "G"};

		/// <summary>
		/// ピクセルからミリメートルのスケールに変換する
		/// </summary>
		/// <param name="value">ピクセル値</param>
		public static float pixelToMillimeter(Graphics g, float value)
		{
			// 25.4 millimetres per inch divided by the horizontal DPI; the vertical DPI is not
			// consulted.
			return value * (25.4f / g.DpiX);
		}

		/// <summary>
		/// ミリメートルからピクセルのスケールに変換する
		/// </summary>
		/// <param name="value">ミリメートル値</param>
		public static int millimeterToPixel(Graphics g, float value)
		{
			// The cast truncates toward zero, so 10 mm at 96 DPI is 37.79 and becomes 37.
			return (int)(value * (g.DpiX / 25.4f));
		}

		/// <summary>
		/// 印刷時に指定したサイズの幅を確保します（6px以上）
		/// </summary>
		/// <param name="width">元の幅</param>
		/// <param name="isPrint">印刷時はtrue</param>
		public static int getWidth(int width, bool isPrint)
		{
			if(!isPrint)
			{
				return width;
			}
			else
			{
				return Math.Max(width, 6);
			}
		}

		/// <summary>
		/// CSVで出力するため、数値を文字列に変換します
		/// </summary>
		/// <param name="value">数値</param>
		public static String toStringForCSV(double value)
		{
			if(Double.IsNaN(value))
			{
				return "NaN";
			}
			if(Double.IsPositiveInfinity(value))
			{
				return "INF";
			}
			if(Double.IsNegativeInfinity(value))
			{
				return "-INF";
			}
			// Eleven mantissa decimals and at least two exponent digits, so 1234.5 becomes
			// 1.23450000000e03.
			return value.ToString("0.00000000000e00");
		}

		/// <summary>
		/// 指定した値が正常値かを判定する
		/// </summary>
		/// <param name="values">値</param>
		/// <returns>正常値の場合はtrue、異常値（NaN、Infinity）の場合はfalse</returns>
		public static bool isAcceptableValue(params double[] values)
		{
			foreach(double value in values)
			{
				if(Double.IsNaN(value) || Double.IsInfinity(value))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 指数表記を正規化する
		/// </summary>
		/// <param name="s">変換する文字列</param>
		/// <example>
		/// Utility.NormalizeExponential("3.0e+000") が "3.0e+0" として返される
		/// </example>
		public static String NormalizeExponential(string s)
		{
			// Removes leading zeros after the exponent sign but keeps at least one digit, so e+000
			// becomes e+0 and e-012 becomes e-12. An upper-case E is left alone.
			return Regex.Replace(Regex.Replace(s, @"e\+0+(?=\d)", "e+"), @"e\-0+(?=\d)", "e-");
		}

		/// <summary>
		/// 文字列をdoubleに変換します。解析エラーの時は「0」
		/// </summary>
		/// <param name="text">文字列</param>
		public static double parseDouble(String text)
		{
			try
			{
				// Null, empty and malformed text all land in the catch and give 0.0, which cannot
				// be told apart from a real zero.
				return Double.Parse(text);
			}
			catch(Exception)
			{
				return 0.0;
			}
		}

		/// <summary>
		/// 文字列をintに変換します。解析エラーの時は「0」
		/// </summary>
		/// <param name="text">文字列</param>
		public static int parseInt(String text)
		{
			try
			{
				// Out-of-range text such as "3000000000" also throws and so returns 0.
				return Int32.Parse(text);
			}
			catch(Exception)
			{
				return 0;
			}
		}
		/// <summary>
		/// 文字列をintに変換します。解析エラーの時はそれぞれに指定したもの変換されます
		/// </summary>
		/// <param name="text">文字列</param>
		/// <param name="error">解析エラーの時に変換する値</param>
		public static int parseInt(String text, int error)
		{
			try
			{
				return Int32.Parse(text);
			}
			catch(Exception)
			{
				return error;
			}
		}

		/// <summary>
		/// フォント及びテキストカラーの設定
		/// </summary>
		/// <param name="font">フォント</param>
		/// <param name="color">テキストカラー</param>
		public static Hashtable FontSelectDialog(Font font, Color color)
		{
			// The result table always has the keys "font" and "color": the chosen values on OK,
			// the passed-in ones otherwise.
			using(FontDialog fd = new FontDialog())
			{
				fd.Font = font;
				fd.Color = color;
				fd.MaxSize = 24;
				fd.MinSize = 0;
				fd.FontMustExist = true;
				fd.ShowColor = true;
				fd.ShowEffects = true;
				fd.ShowHelp = true;
				fd.ShowApply = true;
				fd.ScriptsOnly = true;

				Hashtable result = new Hashtable();
				if(fd.ShowDialog() == DialogResult.OK)
				{
					result["font"] = fd.Font;
					result["color"] = fd.Color;
					return result;
				}
				result["font"] = font;
				result["color"] = color;
				return result;
			}
		}

		/// <summary>
		/// カラーの設定
		/// </summary>
		/// <param name="initColor">指定したカラーを初期色で表示</param>
		/// <returns>設定した色(Color型)</returns>
		public static Color ColorSelectDialog(Color initColor)
		{
			using(ColorDialog cd = new ColorDialog())
			{
				cd.Color = initColor;			
				cd.AllowFullOpen = true;
				cd.FullOpen  = true;
				cd.AnyColor = true;
				cd.ShowHelp = true;
				if(cd.ShowDialog()==DialogResult.OK)
				{
					return cd.Color;
				}
				else
				{
					return initColor;
				}
			}
		}

		/// <summary>
		/// 数値をmax/minで制限する
		/// </summary>
		/// <param name="value">制限する値</param>
		/// <param name="max">最大値</param>
		/// <param name="min">最小値</param>
		public static double limit(double value, double max, double min)
		{
			// Arguments come as max then min, and max is tested first.
			if(value > max)
			{
				return max;
			}
			if(value < min)
			{
				return min;
			}
			return value;
		}
		/// <summary>
		/// 2点における距離を求める
		/// </summary>
		/// <param name="p1">2点の内の 1 点(PointF型)</param>
		/// <param name="p2">2点の内の 1 点(PointF型)</param>
		public static float distance(PointF p1, PointF p2)
		{
			double dx = p1.X - p2.X;
			double dy = p1.Y - p2.Y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// 点から直線に垂線を下ろした交点座標を求める
		/// </summary>
		/// <param name="beg">1直線上の 1 点(PointF型)</param>
		/// <param name="end">1直線上の 1 点(PointF型)</param>
		/// <param name="p">直線外の 1 点(PointF型)</param>
		public static PointF LinePoint(PointF beg, PointF end, PointF p)
		{
			float L = end.X - beg.X;
			float H = end.Y - beg.Y;
			// Equal end points give no direction and would make A zero, so beg itself is returned.
			if(!beg.Equals(end))
			{
				double A = L * L + H * H;
				double B = L * (beg.X - p.X) + H * (beg.Y - p.Y);
				// t places the foot of the perpendicular on the infinite line, so the result can
				// lie outside the segment. For example, beg (0,0), end (2,0) and p (3,5) give t =
				// 1.5 and the point (3,0).
				double t = -B / A;
				float nX = (float)(beg.X + L * t);
				float nY = (float)(beg.Y + H * t);
				return new PointF(nX, nY);
			}
			else
			{
				return new PointF(beg.X, beg.Y);
			}
		}

		/// <summary>
		/// 角度からラジアン（弧度）に変換する
		/// </summary>
		/// <param name="angle">角度(double型)</param>
		public static double toRadian(double angle)
		{
			return angle / 180.0 * Math.PI;
		}
		/// <summary>
		/// ラジアン（弧度）から角度に変換する
		/// </summary>
		/// <param name="radian">ラジアン(double型)</param>
		public static double toDegree(double radian)
		{
			return radian / Math.PI * 180.0;
		}

		/// <summary>
		/// 1.9を1.0、-1.9を-2.0のような感じで切り捨てます
		/// </summary>
		/// <param name="value">切り捨てたい値</param>
		public static double truncate(double value)
		{
			// Rounds toward negative infinity: -1.9 truncates to -1, which differs from the input,
			// so -2 is returned, while -2.0 stays -2.
			if(value >= 0.0)
			{
				return Math.Truncate(value);
			}
			double v = Math.Truncate(value);
			if(value == v)
			{
				return v;
			}
			return v - 1.0;
		}

		/// <summary>
		/// 配列に新しい要素を増やします。
		/// </summary>
		/// <param name="array">配列</param>
		/// <param name="item">要素</param>
		public static T[] concatArray<T>(T[] array, T item)
		{
			// Allocates a new array one element longer on every call and leaves the input array
			// unchanged.
			T[] newArray = new T[array.Length + 1];
			array.CopyTo(newArray, 0);
			newArray[newArray.Length - 1] = item;
			return newArray;
		}

		/// <summary>
		/// 2つの変数をスワップする
		/// </summary>
		public static void swap<T>(ref T value1, ref T value2)
		{
			T temp = value1;
			value1 = value2;
			value2 = temp;
		}

		/// <summary>
		/// エラーメッセージを表示する
		/// </summary>
		public static void showErrorMessage(String message)
		{
			MessageBox.Show(message, Application.ProductName);
		}

		/// <summary>
		/// プレフィックスを付けた文字列を返す
		/// </summary>
		/// <param name="value">値</param>
		public static string formatValueWithPrefix(String format, double value)
		{
			// Zero is returned early because Log10(0) is negative infinity; the format string is
			// not applied to it.
			if(value == 0.0)
			{
				return "0";
			}
			// For 12345, log10 is 4.09 and floors to 4, so the index is (4+15)/3 = 6 ("k") and
			// shifted is 12345 × 10^-3 = 12.345.
			double log = truncate(Math.Log10(Math.Abs(value)));
			// Clamping to -15..9 keeps the index within 0..8; values beyond that range keep the
			// femto or giga prefix with a mantissa outside 1 to 1000.
			if(log < -15)
			{
				log = -15;
			}
			if(log > 9)
			{
				log = 9;
			}
			// The sum is cast to int before the integer division. For example, 0.42 has log10
			// -0.38, which floors to -1, so the index is 14/3 = 4 and the output is 420 followed
			// by "m".
			int unit = (int)(log + 15) / 3;
			String unitSymbol = units[unit];
			double shifted = value * Math.Pow(10, -(unit - 5) * 3);
			
			return String.Format("{0:" + format + "}{1}", shifted, unitSymbol);
		}
	}
}
