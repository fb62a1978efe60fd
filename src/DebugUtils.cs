using UnityEngine;
using System;

public class DebugUtils
{
    public static void GetParentClassAndLine( out string className, out int classLine )
    {
        // The caller's frame is the first trace line after the signal's own frames.
        string[] traces = StackTraceUtility.ExtractStackTrace().Split( '\n' );
        int parentIndex = Array.FindIndex( traces, trace => trace.StartsWith( "StationSignal:" ) );
        while ( traces[ parentIndex ].StartsWith( "StationSignal:" ) ) parentIndex++;
        string parentClass = traces[ parentIndex ];

        int lastBackbarIndex = parentClass.LastIndexOf( '\\' );
        int lastColonIndex = parentClass.LastIndexOf( ':' );

        // Collecting the parent's name class
        className = parentClass.Substring( lastBackbarIndex + 1, parentClass.LastIndexOf( '.' ) - lastBackbarIndex - 1 );
        // Collecting the parent's line
        classLine = int.Parse( parentClass.Substring( lastColonIndex + 1, parentClass.LastIndexOf( ')' ) - lastColonIndex - 1 ) );
    }
}
