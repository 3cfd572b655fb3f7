/*
 * Formats System and COM exceptions into tab-aligned, multi-line reports and sends them to a
 * message box, to a log file through LogHandler.WriteLogLine, or to both. The static methods hold
 * no state, and each public one builds its report with one of the two private formatters.
 * Separately, each instance carries a success flag and fields for message, module, exception text
 * and line number, which callers set and read through plain properties.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Galdara.DotNetRoutines
{
	public class ExceptionHandler
	{
		#region Private Variables
		/// <summary>
		/// The defaults describe a successful result: true here and "S57_SUCCESS" below. The line
		/// number starts at -1.
		/// </summary>
		bool m_success = true;
		string m_s57ExporterMessage = "S57_SUCCESS";
		string m_sModuleName = "";
		string m_sExceptionMessage = "";
		string m_sMsg = "";
		int m_lineNumer = -1;
		#endregion
		#region Contructors
		public ExceptionHandler()
		{
		}
		#endregion
		#region Properties
		public bool S57ExportSuccess
		{
			get{ return m_success; }
			set{ m_success = value; }
		}
		
		public string S57ExporterMessage
		{
			get{ return m_s57ExporterMessage; }
			set{ m_s57ExporterMessage = value; }
		}
		public string ExceptionMessage
		{
			get{ return m_sExceptionMessage; }
			set{ m_sExceptionMessage = value; }
		}
		public string ModuleName
		{
			get{ return m_sModuleName; }
			set{ m_sModuleName = value; }
		}
		public string Message
		{
			get{ return m_sMsg; }
			set{ m_sMsg = value; }
		}
		public int LineNumber
		{
			get{ return m_lineNumer; }
			set{ m_lineNumer = value; }
		}
		#endregion
		#region Public Funcs
		public static void WriteSystemExceptionReport(System.Exception ex, string path)
		{
			// The report goes in as the caller argument and objLog is empty, so the log line is
			// time, date, the report and a trailing space. Nothing is written if no file exists at
			// path.
			LogHandler.WriteLogLine(path, SystemExceptionReport(ex), "");
		}
		public static void WriteCOMExceptionReport(COMException ex, string path)
		{
			LogHandler.WriteLogLine(path, ExceptionHandler.COMExceptionReport(ex), "");
		}
		public static void ShowSystemExceptionReport(System.Exception ex)
		{
			MessageBox.Show(SystemExceptionReport(ex));
		}
		public static void ShowCOMExceptionReport(COMException ex)
		{
			MessageBox.Show(COMExceptionReport(ex));
		}

		/// <summary>
		/// MessageBox.Show blocks until the user closes the box, so the log entry is appended only
		/// afterwards.
		/// </summary>
		public static void ShowWriteSystemExceptionReport(System.Exception ex, string path)
		{
			string strMsg = SystemExceptionReport(ex);
			MessageBox.Show(strMsg);
			LogHandler.WriteLogLine(path, strMsg, "");

		}
		public static void ShowWriteCOMExceptionReport(COMException ex, string path)
		{
			string strMsg = COMExceptionReport(ex);
			MessageBox.Show(strMsg);
			LogHandler.WriteLogLine(path, strMsg, "");
		}

		#endregion
		#region Private Funcs
		/// <summary>
		/// Starts with a "System Exception" line, then adds one tab-indented line each for message,
		/// source, target method and stack trace. TargetSite and StackTrace concatenate as empty
		/// text when null, as for an exception that was never thrown.
		/// </summary>
		private static string SystemExceptionReport(System.Exception ex)
		{
			StringBuilder strBuilder = new StringBuilder("System Exception\n");
			string strAppend = "Message:\t\t\t\t";
			strBuilder.Append("\t\t" + strAppend + ex.Message + "\n");
			strAppend  = "Object that causes error:\t\t";
			strBuilder.Append("\t\t" + strAppend + ex.Source + "\n");
			strAppend  = "Method that throws exception:\t";
			strBuilder.Append("\t\t" + strAppend + ex.TargetSite + "\n");
			strAppend = "Stack trace:\t\t\t";
			strBuilder.Append("\t\t" + strAppend + ex.StackTrace + "\n");

			return strBuilder.ToString();
		}

		/// <summary>
		/// Uses the same layout but prints the ErrorCode HRESULT first, as a signed decimal. The
		/// stack trace line has no closing newline.
		/// </summary>
		private static string COMExceptionReport(COMException ex)
		{
			StringBuilder strBuilder = new StringBuilder("COM Exception\n");
			string strAppend = "Error code:\t\t\t";
			strBuilder.Append("\t\t" + strAppend + ex.ErrorCode + "\n");
			strAppend = "Message:\t\t\t\t";
			strBuilder.Append("\t\t" + strAppend + ex.Message + "\n");
			strAppend  = "Object that causes error:\t\t";
			strBuilder.Append("\t\t" + strAppend + ex.Source + "\n");
			strAppend  = "Method that throws exception:\t";
			strBuilder.Append("\t\t" + strAppend + ex.TargetSite + "\n");
			strAppend = "Stack trace:\t\t\t";
			strBuilder.Append("\t\t" + strAppend + ex.StackTrace);

			return strBuilder.ToString();
		}
		#endregion
	}
}
