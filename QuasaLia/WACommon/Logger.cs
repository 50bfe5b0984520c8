/*
 * Appends each message to ErrorLog.txt in the application's base directory as one line stamped
 * with local time, creating the file if it does not exist.
 */
using System;
using System.IO;

namespace QuasaLia.WACommon.Log
{
    public static class Logger
    {
        public static void WriteErrorLog(string message)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt");
            File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}
