/*
 * Wraps a GPIB instrument behind DeviceInterface using the National Instruments NI-488.2 LangInt
 * API. Instances come only from the static Open methods, which create the device descriptor and
 * clear the device, disposing the LangInt before throwing if either step fails. A read sends the
 * query through SendString, then collects reply chunks until the status word shows END or ERR.
 * Close, also reached through Dispose, takes the device and the board offline and disposes the
 * LangInt.
 */
using System;
using System.Threading;
using System.IO;
using System.Text;

namespace GraphLib
{
	/// <summary>
	/// GPIBのラッパ
	/// </summary>
	public class GPIBDevice:DeviceInterface
	{
		private NationalInstruments.NI4882.LangInt langInt;
		private NationalInstruments.NI4882.GpibConstants gpibConstants;
		private int device;
		private int boardIndex;
		private int primaryAddressOfDevice;
		private int secondaryAddressOfDevice;
		private int enableEndMessage;
		private int disableEosMode;

		/// <summary>
		/// NI 用
		/// </summary>
		public NationalInstruments.NI4882.LangInt LangInt { get{ return this.langInt; } }
		/// <summary>
		/// NI 用
		/// </summary>
		public NationalInstruments.NI4882.GpibConstants GpibContants { get{ return this.gpibConstants; } }
		/// <summary>
		/// NI 用
		/// </summary>
		public int Device { get{ return this.device; } }
		/// <summary>
		/// NI 用
		/// </summary>
		public int BoardIndex { get{ return this.boardIndex; } }
		/// <summary>
		/// NI 用
		/// </summary>
		public int PrimaeryAddressOfDevice { get{ return this.primaryAddressOfDevice; } }
		/// <summary>
		/// NI 用
		/// </summary>
		public int SecondaryAddressOfDevice { get{ return this.secondaryAddressOfDevice; } }
		/// <summary>
		/// NI 用
		/// </summary>
		public int EnableEndMessage { get{ return this.enableEndMessage; } }
		/// <summary>
		/// NI 用
		/// </summary>
		public int DisableEosMode { get{ return this.disableEosMode; } }

		/// <summary>
		/// Private, so an instance exists only after Open's ibdev and ibclr calls have succeeded.
		/// </summary>
		private GPIBDevice(
			NationalInstruments.NI4882.LangInt langInt ,
			int device ,
			int boardIndex ,  
			int primaryAddressOfDevice ,
			int secondaryAddressOfDevice ,
			int enableEndMessage ,
			int disableEosMode,
			string model,eDelimiter delimiter ):
		base( model, delimiter )
		{
			this.langInt = langInt;
			this.gpibConstants = new NationalInstruments.NI4882.GpibConstants();
			this.device = device;
			this.boardIndex = boardIndex;
			this.primaryAddressOfDevice = primaryAddressOfDevice;
			this.secondaryAddressOfDevice = secondaryAddressOfDevice;
			this.enableEndMessage = enableEndMessage;
			this.disableEosMode = disableEosMode;
		}

		public override string ReadString(string str)
		{
			MemoryStream ms = this.ReadBinary( str );
			byte[] bytes = ms.ToArray();
			string result = System.Text.Encoding.ASCII.GetString( bytes );
			// CR and LF are stripped anywhere in the reply, not only at its end, so a multi-line
			// answer comes back joined into one string.
			return result.Replace( "\r", "" ).Replace( "\n", "" );
		}

		public override MemoryStream ReadBinary( string str )
		{
			SendString(str);
			MemoryStream result = new MemoryStream();
			byte[] bytes = new byte[1024];
			int status;
			do{
				Thread.Sleep(10);
				// Each ibrd reads at most 1024 bytes, and ibcntl holds how many actually arrived,
				// so only that many are appended.
				status = this.langInt.ibrd( this.device, bytes, bytes.Length );
				result.Write( bytes, 0, this.langInt.ibcntl );
			} while( ( status & this.gpibConstants.END ) == 0 && ( status & this.gpibConstants.ERR ) == 0 );
			// Rewinds the stream so the caller reads from the first byte of the reply.
			result.Position = 0;
			return result;
		}

		public override void SendString(string str)
		{
			// The terminator comes from the delimiter given at construction.
			this.langInt.ibwrt( this.device, str + this.GetDelimiterChars( delimiter ) );

			//wait until do
			System.Threading.Thread.Sleep( 100 );

			//check error
			if( ( this.langInt.ibsta & this.gpibConstants.ERR ) != 0 ){
				throw new Exception( "Unable to write to device" );
			}
		}

		public override void readOutputQueue()
		{
			byte[] trash = new byte[1000];
			// Lowers the timeout to one second so the drain loop ends soon after the device has
			// nothing left; the resulting timeout sets ERR. The ten-second timeout used by Open is
			// restored afterwards.
			langInt.ibtmo( device, gpibConstants.T1s );
			do{
				langInt.ibrd( device, trash, 1000 );
			}while( ( this.langInt.ibsta & gpibConstants.ERR ) == 0 );
			langInt.ibtmo( device, gpibConstants.T10s );
		}

		public override void Close()
		{
			if( this.langInt != null ){
				// Takes the device descriptor offline first and then the board index, both through
				// the same LangInt, before that LangInt is disposed.
				this.langInt.ibonl( this.device, 0 );
				this.langInt.ibonl( this.boardIndex, 0 );
				this.langInt.Dispose();
			}
		}

		public override void Clear()
		{
			this.langInt.ibclr( this.device );
		}

		public override void Dispose()
		{
			this.Close();
		}

		public static GPIBDevice Open
			(
			int boardIndex ,  
			int primaryAddressOfDevice ,
			int secondaryAddressOfDevice ,
			int enableEndMessage ,
			int disableEosMode,
			string model,
			eDelimiter delimiter )
		{
			NationalInstruments.NI4882.LangInt langInt = new NationalInstruments.NI4882.LangInt();
			NationalInstruments.NI4882.GpibConstants gpibConstants = new NationalInstruments.NI4882.GpibConstants();

			// Opens the device with a ten-second timeout. ibsta is checked after both ibdev and
			// ibclr because they report failure through its ERR bit.
			int device = langInt.ibdev( 
				boardIndex, 
				primaryAddressOfDevice, 
				secondaryAddressOfDevice, 
				gpibConstants.T10s, 
				enableEndMessage, 
				disableEosMode 
				);
			if( ( langInt.ibsta & gpibConstants.ERR ) != 0 ){
				langInt.Dispose();
				throw new Exception( "Unable to open board." );
			}

			langInt.ibclr( device );
			if( ( langInt.ibsta & gpibConstants.ERR ) != 0 ){
				langInt.ibonl( device, 0 );
				langInt.Dispose();
				throw new Exception( "Unable to clear device." );
			}

			return new GPIBDevice( 
				langInt, 
				device, 
				boardIndex, 
				primaryAddressOfDevice, 
				secondaryAddressOfDevice, 
				enableEndMessage, 
				disableEosMode,
				model,delimiter );
		}
		public static GPIBDevice Open(int address,string model,eDelimiter delimiter)
		{
			// Shortcut that passes board 0, secondary address 0, 1 for the end message and 0 for
			// the EOS argument, so the caller chooses only the primary address.
			return GPIBDevice.Open( 0, address, 0, 1, 0 , model , delimiter );
		}
	}
}
