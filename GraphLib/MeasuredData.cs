/*
 * Bundles one measured data set: its header, parameters, content, trace setting, an optional
 * display axis set and a file name. The four-part constructor leaves the display axis set null.
 * The content-only constructor chains to it with null header and parameter and then stores the
 * axis set. Content and display setting are fixed after construction, while header, parameter,
 * trace setting and file name can be replaced.
 */
namespace GraphLib
{
	/// <summary>
	/// MeasuredData の概要の説明です。
	/// </summary>
	public class MeasuredData
	{
		public MeasuredData(MeasuredDataHeader header, MeasuredDataParameter parameter, 
            MeasuredDataContent content, TraceSetting traceSetting)
		{
			this.header = header;
			this.parameter = parameter;
			this.content = content;
            this.displaySetting = null;
            this.traceSetting = traceSetting;
		}

        /// <summary>
        /// Header and Parameter stay null here; GraphForm.draw reads them for the date, title and
        /// product lines, so they need to be assigned before those lines are shown.
        /// </summary>
        public MeasuredData(MeasuredDataContent content, 
            AxisSet displaySetting, TraceSetting traceSetting) : this(null, null, content, traceSetting)
        {
            this.displaySetting = displaySetting;
        }


        /// <summary>
        /// ファイル名へのアクセッサー
        /// </summary>
        public string Filename { get { return filename; } set { filename = value; } }

        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private string filename = "";

		/// <summary>
		/// MeasuredDataHeader クラスの格納場所へのアクセッサー
		/// </summary>
		public MeasuredDataHeader Header { get{ return this.header; } 
            set { this.header = value; } }

		/// <summary>
		/// MeasuredDataParameterクラスの格納場所へのアクセッサー
		/// </summary>
		public MeasuredDataParameter Parameter { get{ return this.parameter; }
            set { this.parameter = value; } }

		/// <summary>
		/// MeasuredDataContent クラスの格納場所へのアクセッサー
		/// </summary>
		public MeasuredDataContent Content { get{ return this.content; } }

        public AxisSet DisplaySetting { get { return this.displaySetting; } }

        public TraceSetting TraceSetting 
        { 
            get { return this.traceSetting; }
            set { this.traceSetting = value; }
        }

        private MeasuredDataHeader header;
        private MeasuredDataParameter parameter;
        private MeasuredDataContent content;
        private AxisSet displaySetting;
        private TraceSetting traceSetting;
	}
}
