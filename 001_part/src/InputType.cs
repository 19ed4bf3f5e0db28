/*
 * Kinds of input binding: a button, a key, or either axis direction.
 */
using System;

[Serializable]
public enum InputType {
	Button = 0,
	Key = 1,
	AxisPlus = 2,
	AxisMinus = 3
}
