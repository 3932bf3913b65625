/*
 * Holds the header values of a set of measured data: offset, checksum, product name, format
 * version, file type and serial number. It is immutable, since the fields are set only in the
 * constructor and exposed through getter-only properties.
 */
namespace GraphLib
{
	/// <summary>
	/// MeasuredDataのヘッダ
	/// </summary>
	public class MeasuredDataHeader
	{
		private int offset;
		private int checksum;
		private string productName;
		private string formatVersion;
		private string fileType;
		private string serialNo;

		public int Offset { get {return this.offset; } }
		public int Checksum { get { return this.checksum; } }
		public string ProductName { get { return this.productName; } }
		public string FormatVersion { get { return this.formatVersion; } }
		public string FileType { get { return this.fileType; } }
		public string SerialNo { get { return this.serialNo; } }

		/// <summary>
		/// Values are stored as given, with no validation, so null strings stay null.
		/// </summary>
		public MeasuredDataHeader(
			int offset,
			int checksum,
			string productName,
			string formatVersion,
			string fileType,
			string serialNo
		)
		{
			this.offset = offset;
			this.checksum = checksum;
			this.productName = productName;
			this.formatVersion = formatVersion;
			this.fileType = fileType;
			this.serialNo = serialNo;
		}
	}
}
