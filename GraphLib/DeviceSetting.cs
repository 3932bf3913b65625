/*
 * Holds the settings used to talk to a measuring instrument and round-trips them through a text
 * file. save turns each enum into a fixed keyword and writes nine tab-separated key and value
 * lines. fromFile reads the file through ParseConfigFileCommand into a Hashtable and maps the same
 * keywords back. A value that fromFile does not recognise leaves the built-in default for that
 * setting, and when the parser returns null every setting keeps its default.
 */
using System;
using System.Collections;
using System.IO;

namespace GraphLib
{
    /// <summary>
    /// 測定器との通信用構造体
    /// </summary>
    public struct DeviceSetting
    {

        /// <summary>
        /// The constructor fills these public fields. save writes them as they are, except the four
        /// enum fields, which it turns into keywords.
        /// </summary>
        public string model;
        public eFraIf fraIf;
        public eDelimiter delimiter;
        public string usbSerialNo;
        public int gpibAddress;
        public int rs232ComPort;
        public eRs232BaudRate rs232BaudRate;
        public eRs232Handshake rs232Handshake;
        public string lanIpAdr;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">機種名</param>
        /// <param name="fraIf">通信インタフェースの種類</param>
        /// <param name="delimiter">区切り文字の種類</param>
        /// <param name="usbSerialNo">USBシリアルNo</param>
        /// <param name="gpibAddress">GPIBアドレス</param>
        /// <param name="comPort">COMポート番号</param>
        /// <param name="handshake">ハンドシェイクの種類</param>
        /// <param name="baudRate">通信速度</param>
        /// <param name="ipAdr">IPアドレス</param>
        public DeviceSetting(
            string model, eFraIf fraIf, eDelimiter delimiter, string usbSerialNo, int gpibAddress
            , int comPort, eRs232Handshake handshake, eRs232BaudRate baudRate, string ipAdr)
        {
            this.model = model;
            this.fraIf = fraIf;
            this.delimiter = delimiter;
            this.usbSerialNo = usbSerialNo;
            this.gpibAddress = gpibAddress;
            this.rs232ComPort = comPort;
            this.rs232BaudRate = baudRate;
            this.rs232Handshake = handshake;
            this.lanIpAdr = ipAdr;
        }


        /// <summary>
        /// 通信設定をファイルに保存する
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void save(string filename)
        {
            // The writer is opened before the try, so a failure to open the file throws before
            // anything is written; once the file is open, finally closes it even if a write fails.
            StreamWriter sw = new StreamWriter(filename);
            string opIf = "";
            // Each enum becomes a keyword through a fixed chain of tests; the last else in each
            // chain (LAN, CRLF, NONE) catches every value not tested before it.
            if (this.fraIf == eFraIf.USB)
                opIf = "USB";
            else if (this.fraIf == eFraIf.GPIB)
                opIf = "GPIB";
            else if (this.fraIf == eFraIf.RS232)
                opIf = "RS232";
            else
                opIf = "LAN";
            string delim = "";
            if (this.delimiter == eDelimiter.CR)
                delim = "CR";
            else if (this.delimiter == eDelimiter.LF)
                delim = "LF";
            else
                delim = "CRLF";
            string handshake = "";
            if (this.rs232Handshake == eRs232Handshake.HARD)
                handshake = "HARD";
            else if (this.rs232Handshake == eRs232Handshake.SOFT)
                handshake = "SOFT";
            else
                handshake = "NONE";
            // Baud rates have no final else: an unlisted value writes the empty string, which
            // fromFile reads back as the B9600 default.
            string baudRate = "";
            if (this.rs232BaudRate == eRs232BaudRate.B4800)
                baudRate = "4800";
            else if (this.rs232BaudRate == eRs232BaudRate.B9600)
                baudRate = "9600";
            else if (this.rs232BaudRate == eRs232BaudRate.B19200)
                baudRate = "19200";
            else if (this.rs232BaudRate == eRs232BaudRate.B38400)
                baudRate = "38400";
            else if (this.rs232BaudRate == eRs232BaudRate.B57600)
                baudRate = "57600";
            else if (this.rs232BaudRate == eRs232BaudRate.B115200)
                baudRate = "115200";
            else if (this.rs232BaudRate == eRs232BaudRate.B230400)
                baudRate = "230400";

            try
            {
                // Each line is a key, a tab and a value. These keys and keywords are the ones
                // fromFile looks up, so a change on one side needs the same change on the other.
                sw.WriteLine("{0}\t{1}", "Model", model);
                sw.WriteLine("{0}\t{1}", "Interface", opIf);
                sw.WriteLine("{0}\t{1}", "Delimiter", delim);
                sw.WriteLine("{0}\t{1}", "USBSerialNo", usbSerialNo);
                sw.WriteLine("{0}\t{1}", "GPIBAddress", gpibAddress);
                sw.WriteLine("{0}\t{1}", "COMPort", rs232ComPort);
                sw.WriteLine("{0}\t{1}", "Handshake", handshake);
                sw.WriteLine("{0}\t{1}", "BaudRate", baudRate);
                sw.WriteLine("{0}\t{1}", "IPAdr", lanIpAdr);
            }
            finally
            {
                sw.Close();
            }
        }


        /// <summary>
        /// 設定ファイルから機器設定を読み込む
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <returns></returns>
        public static DeviceSetting fromFile(string filename)
        {
            // デフォルト値をセットする
            string model = "FRA51602";
            // These defaults apply to any setting the file leaves unmatched, and to all settings
            // when the parser yields null.
            eFraIf fraIf = eFraIf.USB;
            eDelimiter delimiter = eDelimiter.CRLF;
            string usbSerialNo = "0000000";
            int gpibAddress = 2;
            int rs232ComPort = 1;
            eRs232Handshake rs232Handshake = eRs232Handshake.NONE;
            eRs232BaudRate rs232BaudRate = eRs232BaudRate.B9600;
            string lanIpAdr = "192.168.0.1";

            //ファイルからパラメータを取得する
            Hashtable h = new ParseConfigFileCommand(filename).execute();
            if (h != null)
            {
                // Keys are looked up without a presence check; a missing key gives null from the
                // Hashtable, and calling ToString or Equals on it throws NullReferenceException.
                model = h["Model"].ToString();

                // There is no branch for USB: USB or any unknown keyword keeps the USB default.
                if (h["Interface"].Equals("GPIB"))
                    fraIf = eFraIf.GPIB;
                else if (h["Interface"].Equals("RS232"))
                    fraIf = eFraIf.RS232;
                else if (h["Interface"].Equals("LAN"))
                    fraIf = eFraIf.LAN;


                // CRLF or any other text keeps the CRLF default.
                if (h["Delimiter"].Equals("LF"))
                    delimiter = eDelimiter.LF;
                else if (h["Delimiter"].Equals("CR"))
                    delimiter = eDelimiter.CR;

                usbSerialNo = h["USBSerialNo"].ToString();
                // The numbers are parsed from their text form with Utility.parseInt.
                gpibAddress = Utility.parseInt(h["GPIBAddress"].ToString());
                rs232ComPort = Utility.parseInt(h["COMPort"].ToString());

                if (h["Handshake"].Equals("HARD"))
                    rs232Handshake = eRs232Handshake.HARD;
                else if (h["Handshake"].Equals("SOFT"))
                    rs232Handshake = eRs232Handshake.SOFT;

                // 9600 needs no branch because it is already the default; any unlisted rate also
                // ends up as B9600.
                if (h["BaudRate"].Equals("4800"))
                    rs232BaudRate = eRs232BaudRate.B4800;
                else if (h["BaudRate"].Equals("19200"))
                    rs232BaudRate = eRs232BaudRate.B19200;
                else if (h["BaudRate"].Equals("38400"))
                    rs232BaudRate = eRs232BaudRate.B38400;
                else if (h["BaudRate"].Equals("57600"))
                    rs232BaudRate = eRs232BaudRate.B57600;
                else if (h["BaudRate"].Equals("115200"))
                    rs232BaudRate = eRs232BaudRate.B115200;
                else if (h["BaudRate"].Equals("230400"))
                    rs232BaudRate = eRs232BaudRate.B230400;

                lanIpAdr = h["IPAdr"].ToString();
            }
            return new DeviceSetting(
                model,
                fraIf, delimiter, usbSerialNo, gpibAddress,
                rs232ComPort, rs232Handshake, rs232BaudRate, lanIpAdr
            );
        }

    }
}
