/*
 * Keeps a timestamped status log in a static in-memory buffer held to a fixed line count, mirrored
 * to an optional log window and to LogEvent subscribers. Initialise must run first: it builds the
 * file path under local application data and loads the existing file and its line count into the
 * buffer. LogStatus only updates memory and listeners; the buffer reaches disk when SaveLogFile
 * rewrites the whole file.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using System.IO;

using WinMaster;


namespace WinMaster
{
    public class StatusLog
    {
      
      static public event LogEventDelegate LogEvent;
      public delegate void LogEventDelegate(object sender, string message); 
      
      static private object logLock = new object();

      static private int FileLineCnt;
      static private string filePath;
      static private string fileString;
      static private int logCntr;
      static LogWindow logWindow;

        static public void LogStatus(string message)
        {
        try
        {
          // Waits at most 300 ms for the lock; if another thread still holds it, the message is
          // dropped without any notice.
          if (Monitor.TryEnter(logLock, 300))
          {
            try
            {
              LogEventDelegate logEvent = LogEvent;

              string text = GetDateTimeStr() + message;

              if (logEvent != null)
                logEvent(null, text);

              fileString += text + "\r\n";

              // Until 1024 lines are counted, each message just adds one; after that the oldest
              // line is cut. Example: buffer "A\r\nB\r\n" gives IndexOf('\r') = 1, so Remove(0, 3)
              // drops "A\r\n". A loaded file of more than 1024 lines keeps that size rather than
              // shrinking.
              if (FileLineCnt < 1024)
                FileLineCnt++;
              else
              {
                Int32 ln = fileString.IndexOf('\r');
                fileString = fileString.Remove(0, ln + 2);
              }

              // The window is refreshed only while visible; ShowLogWindow copies the full buffer
              // when it is shown again.
              if ((logWindow != null) && logWindow.Visible)
                logWindow.LogText = fileString;
            }
            finally
            {
              Monitor.Exit(logLock);
            }
          }
        }

        catch (Exception ex)   // Just catch everything !!
        {
          // Every exception is swallowed, so logging never throws into the caller.
          string status = ex.Message;

        }
        }

        public static void ShowLogWindow()
        {
        // A closed form is disposed, so a new window is created when the old one is null or
        // disposed.
        if (logWindow == null)
          logWindow = new LogWindow();

        if (logWindow.IsDisposed)
          logWindow = new LogWindow();

        if (logWindow.Visible == false)
        {
          logWindow.Show();
          logWindow.LogText = fileString;
        }
        }

        static public void SaveLogFile()
        {
          FileStream fileStream = null;
          StreamWriter sw = null;
          Exception iox = null;

          try
          {
            // Either branch leaves an empty file before writing, so the file ends up holding
            // exactly the current buffer.
            if (!File.Exists(filePath))
            {
              fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            }
            else
            {
              fileStream = new FileStream(filePath, FileMode.Truncate, FileAccess.ReadWrite, FileShare.Read);                                               
            }

            sw = new StreamWriter(fileStream);
            sw.Write(fileString);
            sw.Flush();

          }

          catch (Exception e)
          {
            iox = e;
            WinMasterMessage.ShowWarning("File exception - " + iox.Message);
          }

          finally
          {
            // Closing the writer also closes its stream; the stream is closed alone only when the
            // writer was never created.
            if (sw != null)
              sw.Close();
            else if (fileStream != null)
              fileStream.Close();
          }
        }

        static public void Initialise()
        {
          logCntr = 0;

          // Set-up the log file path.
          filePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
          // The log lives in a folder named after the application, created if missing, under the
          // user's local application data.
          filePath += "\\" + DatabaseManager.ApplicationName;
          if (!Directory.Exists(filePath))
            Directory.CreateDirectory(filePath);

          filePath = filePath + @"\LogFile.txt";

          // Counting lines and loading text from the same file keeps FileLineCnt matched to the
          // buffer that LogStatus trims.
          FileLineCnt = GetFileLineCount();

          fileString = GetFileString();
        }

        static private string GetDateTimeStr()
        {
        DateTime rightNow = System.DateTime.Now;
        string datestr = rightNow.ToShortDateString() + " ";
        string timestr = rightNow.ToLongTimeString();
        string output = datestr + timestr + " => ";

        return output;
        }

        static private void UpdateLogFile(string text)
        {
          //  Open the file
          FileStream fileStream = null;
          StreamWriter sw = null;

          Exception iox = null;

          // Same append-and-trim as LogStatus, but without the lock, followed by a full rewrite of
          // the file like SaveLogFile.
          fileString += text + "\r\n";

          if (FileLineCnt < 1024)
            FileLineCnt++;
          else
          {
            Int32 ln =  fileString.IndexOf('\r');
            fileString = fileString.Remove(0, ln+2);
          }

          try
          {
            if (!File.Exists(filePath))
            {
              fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);               
            }
            else
            {
              fileStream = new FileStream(filePath, FileMode.Truncate, FileAccess.ReadWrite, FileShare.Read);        
            }

            sw = new StreamWriter(fileStream);
            sw.Write(fileString);
            sw.Flush();

          }

          catch (Exception e)
          {
            iox = e;
            WinMasterMessage.ShowWarning("File exception - " + iox.Message);
          }

          finally
          {
            if (sw != null)
              sw.Close();
            else if (fileStream != null)
              fileStream.Close();
          }
        }

        static private Int32 GetFileLineCount()
        {
        Int32 number = 0;
        FileStream fileStream = null;
        StreamReader sr = null;
        string line;

        if (File.Exists(filePath))
        {
          // Counts every line ReadLine returns; a missing file counts as zero.
          fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read); 
          sr = new StreamReader(fileStream);

          if (!sr.EndOfStream)
          {
            while (!sr.EndOfStream)
            {
              line = sr.ReadLine();
              number++;
            }
          }

          sr.Close();
        }

        return number;

        }

        static private string GetFileString()
        {
        FileStream fileStream = null;
        StreamReader sr = null;
        string str = "";


        Exception iox = null;

        if (File.Exists(filePath))
        {
          try
          {
            fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read); 
            sr = new StreamReader(fileStream);
            str = sr.ReadToEnd();

          }

          catch (Exception e)
          {
            // On a read error an empty string is returned, and the message is shown as a warning
            // after the streams are closed.
            iox = e;
          }

          finally
          {
            if (fileStream != null)
              fileStream.Close();
            if (sr != null)
              sr.Close();

            if (iox != null)
              WinMasterMessage.ShowWarning(iox.Message);
          }
        }

        return str;

        }


    }
}
