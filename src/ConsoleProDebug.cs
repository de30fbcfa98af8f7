/*
 * Debug.Log helpers that append a CPAPI tag naming a filter or watched value to the message; Clear
 * does nothing.
 */
using UnityEngine;

public static class ConsoleProDebug
{
	public static void Clear()
	{
	}
	public static void LogToFilter( string inLog, string inFilterName )
	{
		Debug.Log( inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}" );
	}

	public static void Watch( string inName, string inValue )
	{
		Debug.Log( inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}" );
	}
}
