using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace AldeLia
{
    public class SYTARADebug
    {
        internal static bool IS_LOG_ON_SERVICE = false;

        private static string FILE_LOG_PATH;

        /// <summary>
        /// Compiled in only in the editor; calls from other builds are removed together with their
        /// arguments.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        static void fileLog(string inText)
        {
            FileMode mode;

            // The first write of a session recreates the log file, so each editor run starts it
            // empty; later writes append.
            if (FILE_LOG_PATH == null)
            {
                string path = Application.dataPath + "/LocalData";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                FILE_LOG_PATH = string.Format("{0}/anisachun2.log", path);

                mode = FileMode.Create;
            }
            else
            {
                mode = FileMode.Append;
            }

            // The writer is reopened and closed on every line, so every message reaches disk at
            // once at the cost of a file open per log.
            StreamWriter sw = new System.IO.StreamWriter(File.Open(FILE_LOG_PATH, mode), System.Text.Encoding.UTF8);

            sw.WriteLine(inText);
            sw.Close();
        }

        /// <summary>
        /// U3D Debug.Log 기능을 대체함, 로그상 Frame 정보 출력하도록 변경됨
        /// </summary>
        /// <param name="message"> log </param>
        public static void Log(object message)
        {
            // In service deployments logging is silent unless IS_LOG_ON_SERVICE is set.
            if (Config.Deploy == Config.DEPLOY.SERVICE && !IS_LOG_ON_SERVICE)
            {
                return;
            }

            // Prefixing the frame count lets messages from the same frame be grouped, e.g.
            // "[120][ANISACHUN 2] hello".
            string message2 =
                string.Format("[{0}][ANISACHUN 2] {1}",
                    Time.frameCount, message);

            fileLog(message2);
            Debug.Log(message2);
        }

        public static void Log(object message, UnityEngine.Object context)
        {
            if (Config.Deploy == Config.DEPLOY.SERVICE && !IS_LOG_ON_SERVICE)
            {
                return;
            }

            // This overload writes nothing to the log file.
            Debug.Log(string.Format("[{0}] {1}", Time.frameCount, message), context);
        }

        /// <summary>
        /// 백그라운드 쓰레드 로그 (스택트레이스 남지않음)
        /// </summary>
        /// <param name="message"></param>
        [Conditional("DEBUG")]
        [Conditional("UNITY_EDITOR")]
        public static void ThreadSafeLog(object message)
        {
            // No frame prefix is added here.
            Debug.Log(message);
        }

        /// <summary>
        /// U3D Debug.LogError 기능을 대체함, 로그상 Frame 정보 출력하도록 변경됨
        /// </summary>
        /// <param name="message"> log </param>
        public static void LogError(object message)
        {
            // Errors are never suppressed by the service deployment check, unlike Log and
            // LogWarning.
            string message2 =
                string.Format("[{0}][ANISACHUN 2][ERROR] {1}",
                    Time.frameCount, message);
            fileLog(message2);
            Debug.LogError(message2);
        }

        /// <summary>
        /// U3D Debug.LogError 기능을 대체함
        /// </summary>
        /// <param name="message"> log </param>
        public static void LogError(object message, UnityEngine.Object context)
        {
            // Neither filtered nor written to the file, and no frame prefix.
            Debug.LogError(message, context);
        }

        /// <summary>
        /// U3D Debug.LogWarning 기능을 대체함
        /// </summary>
        /// <param name="message"> log </param>
        public static void LogWarning(object message)
        {
            if (Config.Deploy == Config.DEPLOY.SERVICE && !IS_LOG_ON_SERVICE)
            {
                return;
            }

            // Warnings get no frame prefix, unlike Log.
            Debug.LogWarning(message.ToString());
            fileLog(message.ToString());
        }

        /// <summary>
        /// U3D Debug.LogWarning 기능을 대체함
        /// </summary>
        /// <param name="message"> log </param>
        public static void LogWarning(object message, UnityEngine.Object context)
        {
            if (Config.Deploy == Config.DEPLOY.SERVICE && !IS_LOG_ON_SERVICE)
            {
                return;
            }

            Debug.LogWarning(message.ToString(), context);
        }

        /// <summary>
        /// U3D Debug.DrawLine 기능을 대체함
        /// D: 빌드시에만 보이는 함수 ex) _DEBUG
        /// </summary>
        /// <param name="start"> 시작 </param>
        /// <param name="end"> 종료 </param>
        /// <param name="color"> 색상 </param>
        /// <param name="duration"> 유지 시간 </param>
        /// <param name="depthTest"> Z-test 사용여부 </param>
        [Conditional("UNITY_EDITOR")]
        [Conditional("DEBUG")]
        public static void DrawLine(Vector3 start, Vector3 end, [Optional] Color color, float duration = 0,
            bool depthTest = true)
        {
            // With the Optional attribute an omitted color arrives as default(Color), all zeros,
            // so the line is transparent black.
            Debug.DrawLine(start, end, color, duration, depthTest);
        }

        /// <summary>
        /// U3D Debug.DrawRay 기능을 대체함
        /// D: 빌드시에만 보이는 함수 ex) _DEBUG
        /// </summary>
        /// <param name="start"> 시작 </param>
        /// <param name="dir"> 방향 길이값</param>
        /// <param name="color"> 색상 </param>
        /// <param name="duration"> 유지 시간 </param>
        /// <param name="depthTest"> Z-test 사용여부 </param>
        [Conditional("DEBUG")]
        [Conditional("UNITY_EDITOR")]
        public static void DrawRay(Vector3 start, Vector3 dir, [Optional] Color color, float duration = 0,
            bool depthTest = true)
        {
            // An omitted color is likewise all zeros here.
            Debug.DrawRay(start, dir, color, duration, depthTest);
        }

        /// <summary>
        /// 디버그용 익셉션을 발생 시키는 함수
        /// </summary>
        /// <param name="condition"></param>
        [Conditional("UNITY_EDITOR")]
        [Conditional("DEBUG")]
        public static void Assert(bool condition)
        {
            // Throws only in editor or DEBUG builds; elsewhere the call and its condition
            // expression are removed, so the condition must have no needed side effects.
            if (!condition)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// 디버그용 익셉션을 발생 시키는 함수
        /// </summary>
        /// <param name="condition"></param>
        [Conditional("UNITY_EDITOR")]
        [Conditional("DEBUG")]
        public static void Assert(bool condition, string msg)
        {
            // Same as Assert above, with the given message on the exception.
            if (!condition)
            {
                throw new Exception(msg);
            }
        }
    } // class SYTARADebug
} // namespace AldeLia
