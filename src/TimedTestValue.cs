/*
 * Holds one fixed string describing when a test should add it.
 */
using UnityEngine;

public class TimedTestValue
{
    public string stringValue = "I should be added 1 second after RunTests Start function runs.";
}
