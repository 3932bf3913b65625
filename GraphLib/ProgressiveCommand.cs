using System;

namespace GraphLib
{
	/// <summary>
	/// ProgrssiveCommand の概要の説明です。
	/// </summary>
	public abstract class ProgressiveCommand<T> :Command<T>
	{
		public abstract T execute();

		public event ProgressEventHandler Progress;

		/// <summary>
		/// Window messages are pumped on every call, even with no Progress subscriber, so the GUI
		/// keeps responding during long runs.
		/// </summary>
		protected void notify(string status, float degree)
		{
			// to proceed GUI processing. 
			// To display progress message, to respond stop button or something.
			System.Windows.Forms.Application.DoEvents();

			if(Progress != null)
			{
				Progress(this, new ProgressEventArgs(status, degree));
			}
		}
	}
}
