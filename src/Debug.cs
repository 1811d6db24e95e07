/*
 * Declared in the global namespace, so code that only imports UnityEngine finds this class before
 * UnityEngine.Debug. Its Debug.Log, LogError and similar calls reach these empty methods and print
 * nothing.
 */
using System;
using UnityEngine;

public class Debug {
	public const bool IDTGV = false;
	private const bool LOG = false;

	public static void LogWarning(object message, UnityEngine.Object context) {
	}

	public static void LogWarning(object message) {
	}

	public static void LogError(object message, UnityEngine.Object context) {
	}

	public static void LogError(object message) {
	}

	public static void Log(object message, UnityEngine.Object context) {
	}

	public static void Log(object message) {
	}

	public static void LogException(Exception exception) {
	}

	public static void LogException(Exception exception, UnityEngine.Object context) {
	}

	public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color)
	{
	}
}
