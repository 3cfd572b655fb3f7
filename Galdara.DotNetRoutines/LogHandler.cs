/*
 * Appends text entries to a plain log file, either through an instance bound to one path or
 * through static methods that take the path on every call. Every write opens the file, seeks to
 * its end, writes one or more lines, flushes and closes, so no handle stays open between calls and
 * entries from separate calls follow each other in order. The write methods act only when the file
 * already exists and otherwise do nothing; the path constructor and the instance WriteLogHeader
 * create it first. Entries are START header blocks, timestamped lines, undated lines, optional
 * leading blank lines and dash or equals separators.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Galdara.DotNetRoutines
{
	public class LogHandler
	{
		/// <summary>
		/// This is the target of every instance method. It stays null after the parameterless
		/// constructor until LogFileFullName is set, and File.Exists on null is false, so instance
		/// writes other than WriteLogHeader do nothing until then.
		/// </summary>
		string m_filePath;

		public LogHandler()
		{
		}
		/// <summary>
		/// Creates an empty file when none exists and closes the handle at once, so later writes,
		/// which require an existing file, take effect. An existing log is kept and appended to.
		/// </summary>
		public LogHandler(string filePath)
		{
			m_filePath = filePath;
			if(!File.Exists(m_filePath))
			{
				FileStream fileStream = File.Create(m_filePath);
				fileStream.Close();
			}
		}
		/// <summary>
		/// Writes a blank line and a START banner, then a line with the long time, the short date
		/// and the 'what' text, then ID, Name and Operator on three tab-indented lines, with blank
		/// lines between the blocks.
		/// </summary>
		public void WriteLogHeader(string what, string who, string procName, int ident)
		{
			FileStream logFileStream = null;
			// Creates the file first so the header is written even for a new log, unlike the
			// static overload, which skips a missing file.
			if(!File.Exists(m_filePath))
			{
				logFileStream = File.Create(m_filePath);
				logFileStream.Close();
			}
			if(File.Exists(m_filePath))
			{
				logFileStream = new FileStream(m_filePath, FileMode.Open, 
					FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				// Moving the base stream to its end makes the writer append instead of overwriting
				// from offset zero; every write method relies on the same seek.
				writer.BaseStream.Seek(0, SeekOrigin.End);
				
				writer.WriteLine();
				writer.WriteLine("<<<<<<<<<<<<<<<<<<<<<<< START >>>>>>>>>>>>>>>>>>>>>>>");
				writer.WriteLine();
				writer.WriteLine("{0} {1}\t{2}", 
					DateTime.Now.ToLongTimeString(),
					DateTime.Now.ToShortDateString(), what);
				
				writer.WriteLine();
				writer.WriteLine("\t\tID {0}\n\t\tName {1}\n\t\tOperator {2}",
					ident, procName, who);
				writer.WriteLine();
				writer.Flush();
				// Closing the writer also closes the FileStream it wraps, which releases the file
				// for the next call.
				writer.Close();
			}
		}
		/// <summary>
		/// Writes the same header as the instance overload but for any path, and writes nothing
		/// when the file is missing.
		/// </summary>
		public static void WriteLogHeader(string path, string what, string who, 
			string procName, int ident)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);

				writer.WriteLine();
				writer.WriteLine("<<<<<<<<<<<<<<<<<<<<<<< START >>>>>>>>>>>>>>>>>>>>>>>");
				writer.WriteLine();
				writer.WriteLine("{0} {1}\t{2}", 
					DateTime.Now.ToLongTimeString(),
					DateTime.Now.ToShortDateString(), what);
				writer.WriteLine();
				writer.WriteLine("\t\tID {0}\n\t\tName {1}\n\t\tOperator {2}",
					ident, procName, who);
				writer.WriteLine();
				writer.Flush();
				writer.Close();
			}
		}
		/// <summary>
		/// Appends a "time date caller text" line using the short time, while the static overload
		/// uses the long time. Both formats follow the current culture.
		/// </summary>
		public void WriteLogLine(string caller, object objLog)
		{
			if(File.Exists(m_filePath))
			{
				FileStream logFileStream = new FileStream( m_filePath, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				// ToString is called on objLog, so a null objLog throws.
				writer.WriteLine("{0} {1} {2} {3}",
					DateTime.Now.ToShortTimeString(),
					DateTime.Now.ToShortDateString(), caller, 
					objLog.ToString() );
				writer.Flush();
				writer.Close();
			}
		}
		/// <summary>
		/// ExceptionHandler passes a whole report as caller and an empty objLog here, so its entry
		/// is "time date report ".
		/// </summary>
		public static void WriteLogLine(string path, string caller, object 
			objLog)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("{0} {1} {2} {3}",
					DateTime.Now.ToLongTimeString(),
					DateTime.Now.ToShortDateString(), caller, objLog.ToString() );
				writer.Flush();
				writer.Close();
			}
		}
		/// <summary>
		/// Writes only "caller text", with no time or date.
		/// </summary>
		public static void WriteLogLineNoDate(string path, string caller, 
			object objLog)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("{0} {1}", caller, objLog.ToString() );
				writer.Flush();
				writer.Close();
			}
		}

		/// <summary>
		/// Writes the same undated line followed by a dash separator. The DoubleDash variant below
		/// uses equals signs instead.
		/// </summary>
		public static void WriteLogLineDash(string path, string caller, 
			object objLog)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("{0} {1}", caller, objLog.ToString() );
				writer.WriteLine("--------------------------------------------------------------------------------------");
				writer.Flush();
				writer.Close();
			}
		}

		
		public static void WriteLogLineDoubleDash(string path, string caller, 
			object objLog)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("{0} {1}", caller, objLog.ToString() );
				writer.WriteLine("========================================================================================");
				writer.Flush();
				writer.Close();
			}
		}
		
		/// <summary>
		/// The "2" variants first write a blank line, so the entry stands apart from the one before
		/// it. This one then writes the dated line with the long time.
		/// </summary>
		public static void WriteLogLine2(string path, string caller, object 
			objLog)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine();
				writer.WriteLine("{0} {1} {2} {3}",
					DateTime.Now.ToLongTimeString(),
					DateTime.Now.ToShortDateString(), caller, objLog.ToString() );
				writer.Flush();
				writer.Close();
			}
		}
		/// <summary>
		/// Instance form of the blank line followed by a dated entry, again using the short time.
		/// </summary>
		public void WriteLogLine2(string caller, object objLog)
		{
			if(File.Exists(m_filePath))
			{
				FileStream logFileStream = new FileStream( m_filePath, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine();
				writer.WriteLine("{0} {1} {2} {3}",
					DateTime.Now.ToShortTimeString(),
					DateTime.Now.ToShortDateString(), caller, 
					objLog.ToString() );
				writer.Flush();
				writer.Close();
			}
		}
		/// <summary>
		/// Writes a blank line, then an undated "caller text" line.
		/// </summary>
		public static void WriteLogLine2NoDate(string path, string caller, 
			object objLog)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine();
				writer.WriteLine("{0} {1}", caller, objLog.ToString() );
				writer.Flush();
				writer.Close();
			}
		}

		/// <summary>
		/// Writes a blank line, an undated line, then the dash separator.
		/// </summary>
		public static void WriteLogLine2Dash(string path, string caller, 
			object objLog)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine();
				writer.WriteLine("{0} {1}", caller, objLog.ToString() );
				writer.WriteLine("--------------------------------------------------------------------------------------");
				writer.Flush();
				writer.Close();
			}
		}

		/// <summary>
		/// Appends one empty line to the bound file.
		/// </summary>
		public void WriteEmptyLine()
		{
			if(File.Exists(m_filePath))
			{
				FileStream logFileStream = new FileStream( m_filePath, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine();
				writer.Flush();
				writer.Close();
			}
		}
		public static void WriteEmptyLine(string path)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine();
				writer.Flush();
				writer.Close();
			}
		}
		/// <summary>
		/// Writes a line holding a single tab, not a tab in front of later text, because WriteLine
		/// ends the line.
		/// </summary>
		public void WriteOneTab()
		{
			if(File.Exists(m_filePath))
			{
				FileStream logFileStream = new FileStream( m_filePath, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("\t");
				writer.Flush();
				writer.Close();
			}
		}
		public static void WriteOneTab(string path)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("\t");
				writer.Flush();
				writer.Close();
			}
		}
		/// <summary>
		/// Works like WriteOneTab, but the line holds two tabs.
		/// </summary>
		public void WriteTwoTabs()
		{
			if(File.Exists(m_filePath))
			{
				FileStream logFileStream = new FileStream( m_filePath, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("\t\t");
				writer.Flush();
				writer.Close();
			}
		}
		public static void WriteTwoTabs(string path)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream( path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("\t\t");
				writer.Flush();
				writer.Close();
			}
		}
		/// <summary>
		/// Writes a separator line of dashes, or of equals signs in WriteDoubleLine. Their lengths
		/// differ slightly from the separators in the Dash and DoubleDash entry methods.
		/// </summary>
		public static void WriteDash(string path)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream(path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("-----------------------------------------------------------------------------------");
				writer.Flush();
				writer.Close();
			}
		}
		public static void WriteDoubleLine(string path)
		{
			if(File.Exists(path))
			{
				FileStream logFileStream = new FileStream(path, 
					FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamWriter writer = new StreamWriter(logFileStream);
				writer.BaseStream.Seek(0, SeekOrigin.End);
				writer.WriteLine("=====================================================================================");
				writer.Flush();
				writer.Close();
			}
		}
		/// <summary>
		/// Setting this rebinds all instance methods to another file without creating it. Writes
		/// then need that file to exist, except WriteLogHeader, which creates it.
		/// </summary>
		public string LogFileFullName
		{
			get{return m_filePath;}
			set{m_filePath = value;}
		}
	}
}
