/*
 * Enumerates console message kinds, valued 0 to 5 in declared order, so reordering changes their
 * integer values.
 */
using UnityEngine;

namespace Core.Debug.Console
{
    public enum en_DebugMessageType
    {
        Normal,
        Warning,
        Error,
        System,
        Input,
        Output,
    }
}
