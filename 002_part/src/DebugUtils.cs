using UnityEngine;
using System;

public class DebugUtils
{
    public static void GetParentClassAndLine( out string className, out int classLine )
    {
        // The second-to-last trace line is taken as the caller's frame.
        string[] traces = StackTraceUtility.ExtractStackTrace().Split( '\n' );
        string parentClass = traces[ traces.Length - 2 ];

        int lastBackbarIndex = parentClass.LastIndexOf( '\\' );
        int lastColonIndex = parentClass.LastIndexOf( ':' );

        // Collecting the parent's name class
        className = parentClass.Substring( lastBackbarIndex + 1, parentClass.LastIndexOf( '.' ) - lastBackbarIndex - 1 );
        // Collecting the parent's line
        classLine = int.Parse( parentClass.Substring( lastColonIndex + 1, parentClass.LastIndexOf( ')' ) - lastColonIndex - 1 ) );
    }
}
