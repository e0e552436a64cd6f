/*
 * Declares three interpolation modes, numbered 0 to 2 by declaration order.
 */
using UnityEngine;

public enum BezierInterpolationMode {
	Mode0,
	Mode1,
	Mode2,
}
