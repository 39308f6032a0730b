/*
 * Writes timestamped lines to standard error, using one shared Stopwatch that starts when the
 * class is first used; a call with isStart resets that shared baseline for every later line.
 */
using System;
using System.Diagnostics;

namespace Business
{
    /// <summary>
    /// 运行日志；isStart 为真时重新开始计时，之后每条都带上经过的毫秒数
    /// </summary>
    public static class AppLog
    {
        static readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public static void Write(string message, bool isStart = false)
        {
            if (isStart)
            {
                stopwatch.Restart();
            }
            Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + stopwatch.ElapsedMilliseconds + "ms] " + message);
        }
    }
}
