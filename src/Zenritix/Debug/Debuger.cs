/*
 * Wraps Unity's console logging behind one static switch. Each overload of Log, LogWarning and
 * LogError forwards to its two-argument form, and that form does nothing while EnableLog is false.
 */
using System;
using UnityEngine;

namespace Zenritix.Debug
{
    public class Debuger
    {

        /// <summary>
        /// A public mutable static, so any code can silence or restore every log at runtime.
        /// </summary>
        static public bool EnableLog = true;
        /// <summary>
        /// Adds a fixed tag in front of the message, then goes through the normal Log path.
        /// </summary>
        static public void LogWS(object message)
        {
            Log("jdoe log: " + message);
        }

        static public void Log(object message)
        {
            // A null context means the entry is not linked to any scene object.
            Log(message, null);
        }

        static public void Log(object message, UnityEngine.Object context)
        {
            if (EnableLog)
            {
                UnityEngine.Debug.Log(message, context);
            }
        }

        static public void LogError(object message)
        {
            LogError(message, null);
        }

        static public void LogError(object message, UnityEngine.Object context)
        {
            if (EnableLog)
            {
                UnityEngine.Debug.LogError(message, context);
            }
        }

        static public void LogWarning(object message)
        {
            LogWarning(message, null);
        }

        static public void LogWarning(object message, UnityEngine.Object context)
        {
            if (EnableLog)
            {
                UnityEngine.Debug.LogWarning(message, context);
            }
        }
    }
}
