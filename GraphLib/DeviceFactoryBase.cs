/*
 * Opens a connection to a measuring instrument over the interface kind held in a DeviceSetting.
 * open() picks one of four openers from setting.fraIf. Each opener builds an address or GPIB
 * arguments from the setting fields and returns the opened device. Subclasses must supply VenderNo
 * and ProductNo, and they may override the USB, RS232 and LAN openers.
 */
namespace GraphLib
{
	////////////////////////////////////////////////////////////////////////////
	// DeviceFactory
	////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// 抽象クラスDeviceFactory定義
	/// </summary>
	public abstract class DeviceFactoryBase : DeviceFactory
	{
		// 装置設定情報
		protected DeviceSetting setting;

		
		/// <summary>
		/// Vendor and product identifiers placed in the USB resource address; each concrete factory
		/// supplies them.
		/// </summary>
		public abstract string VenderNo { get; }
		public abstract string ProductNo { get; }

		public DeviceFactoryBase(DeviceSetting setting)
		{
			this.setting = setting;
		}

		//****  Factoryメソッド  ********************************************
		public DeviceInterface open()
		{
			// Any interface value other than USB, GPIB or RS232 falls through to the LAN path.
			if (setting.fraIf == eFraIf.USB)
			{
				// USBインタフェースの場合
				return openFromUSB();
			}
			else if (setting.fraIf == eFraIf.GPIB)
			{
				// GPIBインタフェースの場合
				return openFromGPIB();
			}
			else if (setting.fraIf == eFraIf.RS232)
			{
				// RS232Cインタフェースの場合
				return openFromRS232();
			}
			else
			{
				return openFromLAN();
			}
		}

		/// <summary>
		/// 装置毎のDeviceSettingを返す
		/// </summary>
		public DeviceSetting Setting
		{
			get { return setting; }
			set { setting = value; }
		}

		/// <summary>
		/// USBインターフェイスでオープンを行ないます
		/// </summary>
		public virtual VisaDevice openFromUSB()
		{
			// Builds an address of the form USB0::vendor::product::serial::INSTR.
			return VisaDevice.Open("USB0::" + VenderNo + "::" + ProductNo + "::" + setting.usbSerialNo + "::INSTR", setting.model, setting.delimiter);
		}

		/// <summary>
		/// GPIBインターフェイスでオープンを行ないます
		/// </summary>
		public GPIBDevice openFromGPIB()
		{
			return GPIBDevice.Open(0, setting.gpibAddress, 0, 1, 0, setting.model, setting.delimiter);
		}

		/// <summary>
		/// RS232Cインターフェイスでオープンを行ないます
		/// </summary>
		public virtual VisaDevice openFromRS232()
		{
			VisaDevice device = VisaDevice.Open("ASRL" + setting.rs232ComPort + "::INSTR", setting.model, setting.delimiter);
			device.setBaudRate(setting.rs232BaudRate);
			device.setFlowControl(setting.rs232Handshake);
			// Serial line settings are applied to the already opened device before it is returned.
			device.setTermChar(setting.delimiter);
			return device;
		}
		/// <summary>
		/// LANインターフェイスでオープンを行ないます
		/// </summary>
		public virtual VisaDevice openFromLAN()
		{
			// Opens a raw socket on port 5025. The termination character is then forced to LF,
			// whatever setting.delimiter holds.
			VisaDevice device = VisaDevice.Open("TCPIP0::" + setting.lanIpAdr + "::5025::SOCKET", setting.model, setting.delimiter);
			device.setTermChar(eDelimiter.LF);
			return device;
		}
	}
}
