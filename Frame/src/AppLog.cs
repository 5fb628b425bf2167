/*
 * Formats a message with the time, the calling thread's ID and, unless isStart is set, the
 * milliseconds since the previous Write call. Write takes these measurements on the caller's
 * thread, then hands the string building to a thread-pool task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Frame
{
    public  static class AppLog
    {
        /// <summary>
        /// Shared by every caller. It starts at MinValue, so the first interval measured is very
        /// large.
        /// </summary>
        private static DateTime dt_记录时间 = DateTime.MinValue;
     
        
        public static void Write(string msg,bool isStart=false)
        {

            TimeSpan ts = DateTime.Now - dt_记录时间;
            dt_记录时间 = DateTime.Now;
            // Taken here because code inside Task.Run would run on a pool thread with a different
            // ID.
            int threadId = Thread.CurrentThread.ManagedThreadId;

            Task.Run(() =>
            {
                PrivateStep(msg, threadId, ts, isStart);
            });
            
        }
        private static void PrivateStep(string msg, int threadId, TimeSpan ts, bool isStart = false)
        {
            try
            {
                if(!isStart)
                {
                    msg = "【" + DateTime.Now.ToString("HH:mm:ss fff") + ", 线程ID=" + threadId.ToString() + ", 间隔=" + ts.TotalMilliseconds.ToString("0") + "毫秒】" + msg;
               
                }
                else
                {
                    msg = "【" + DateTime.Now.ToString("HH:mm:ss fff") + ", 线程ID=" + threadId.ToString() + "】" + msg;

                }

            }
            catch (Exception)
            {
            }
        }

    }
}
