/*
 * Abstract base for external instrument connections. It stores a model string and a line
 * delimiter, and maps a delimiter to its terminator characters. Its I/O members are virtual no-ops
 * that subclasses such as GPIBDevice override.
 */
using System;
using System.IO;

namespace GraphLib
{
	/// <summary>
	/// 外付デバイスに対するインターフェース
	/// </summary>
	public abstract class DeviceInterface:IDisposable
	{
		/// <summary>
		/// デバイスの型
		/// </summary>
		protected string model;
		/// <summary>
		/// デリミタ
		/// </summary>
		protected eDelimiter delimiter;

		public string Model{ get{ return this.model; } }
		public eDelimiter Delimiter{ get{ return this.delimiter; } }

		public DeviceInterface( string Model , eDelimiter delimiter ){
			this.model = Model;
			this.delimiter = delimiter;
		}

		public string GetDelimiterChars( eDelimiter delimiter ){
			if( delimiter == eDelimiter.CR      ) return "\r"   ;
			if( delimiter == eDelimiter.LF      ) return "\n"   ;
			// Any delimiter other than CR or LF falls through to a carriage return plus line feed.
			return "\r\n";
		}

		public virtual string ReadString(string str){ return string.Empty; }
		public virtual MemoryStream ReadBinary( string str ){ return new MemoryStream(); }
		public virtual void SendString( string str ){}
		public virtual void readOutputQueue(){}
		public virtual void Close(){}
		public virtual void Clear(){}

		#region IDisposable メンバ

		public virtual void Dispose()
		{
		}

		#endregion
	}
}
