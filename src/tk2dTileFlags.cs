using UnityEngine;

// Flags for tile info (runtime or editor data)
[System.Flags]
public enum tk2dTileFlags
{
	None  = 0,
	FlipX = 0x1 << 24,
	FlipY = 0x1 << 25,
	Rot90 = 0x1 << 26,
}
