using System;
using UnityEngine;

/// <summary>
/// Small helpers shared by the screens.
/// </summary>
public static class Utility
{
	/// <summary>
	/// Seconds since 1970-01-01 UTC.
	/// </summary>
	public static double GetUnixTimestamp() {
		return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	/// <summary>
	/// Puts the object and everything below it on the named layer.
	/// </summary>
	public static void ChangeLayersRecursively(Transform trans, string layerName) {
		ChangeLayersRecursivelyInt(trans, LayerMask.NameToLayer(layerName));
	}

	/// <summary>
	/// Puts the object and everything below it on the layer.
	/// </summary>
	public static void ChangeLayersRecursivelyInt(Transform trans, int layer) {
		trans.gameObject.layer = layer;
		foreach(Transform child in trans) {
			ChangeLayersRecursivelyInt(child, layer);
		}
	}
}
