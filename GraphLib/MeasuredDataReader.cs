/*
 * BinaryReader that converts big-endian numbers in a stream to host values. Each method reads the
 * value as the base reader would and then reverses its bytes. Each typed read consumes the same
 * number of bytes as the matching BinaryReader method.
 */
using System;
using System.Text;
using System.IO;

namespace GraphLib
{
	public class MeasuredDataReader:BinaryReader
	{
		public MeasuredDataReader(Stream input):base(input){}

		public override double ReadDouble()
		{
			// Example on a little-endian host: stream bytes 3F F0 00 00 00 00 00 00 give a garbled
			// double from the base read, and reversing those eight bytes yields 1.0.
			double result = base.ReadDouble();
			byte[] bytes = BitConverter.GetBytes( result );
			byte[] bytesOfLittleEndian = this.convertToLittleEndian( bytes );
			double littleEndian = BitConverter.ToDouble( bytesOfLittleEndian, 0);
			return littleEndian;
		}

		public float ReadFloat()
		{
			float result = base.ReadSingle();
			byte[] bytes = BitConverter.GetBytes( result );
			byte[] bytesOfLittleEndian = this.convertToLittleEndian( bytes );
			float littleEndian = BitConverter.ToSingle( bytesOfLittleEndian, 0);
			return littleEndian;
		}

		/// <summary>
		/// Despite the name, this reads four bytes as an Int32.
		/// </summary>
		public int ReadLong()
		{
			int result = base.ReadInt32();
			byte[] bytes = BitConverter.GetBytes( result );
			byte[] bytesOfLittleEndian = this.convertToLittleEndian( bytes );
			int littleEndian = BitConverter.ToInt32( bytesOfLittleEndian, 0);
			return littleEndian;
		}

		public short ReadShort()
		{
			short result = base.ReadInt16();
			byte[] bytes = BitConverter.GetBytes( result );
			byte[] bytesOfLittleEndian = this.convertToLittleEndian( bytes );
			short littleEndian = BitConverter.ToInt16( bytesOfLittleEndian, 0);
			return littleEndian;
		}

		public short[] ReadShorts( int length )
		{
			// Reads length consecutive big-endian 16-bit values; a length of 0 returns an empty
			// array.
			short[] data = new short[length];
			for( int i = 0; i < length; i++ ){
				data[i] = this.ReadShort();
			}
			return data;
		}

		private byte[] convertToLittleEndian(byte[] bigEndian) 
		{
			byte[] littleEndian = new byte[bigEndian.Length];
			Array.Copy( bigEndian, 0, littleEndian, 0, bigEndian.Length );
			Array.Reverse( littleEndian, 0, littleEndian.Length );
			return littleEndian; 
		}

		private byte[] convertToBigEndian(byte[] littleEndian ){ return this.convertToLittleEndian( littleEndian ); }
	}
}
