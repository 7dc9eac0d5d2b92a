/*
 * Lists four gradient directions and two gradient modes, Global and Local.
 */
using UnityEngine;

public enum GradientDir {
	Vertical,
	Horizontal,
	DiagonalLeftToRight,
	DiagonalRightToLeft
}

public enum GradientMode {
	Global,
	Local
}
