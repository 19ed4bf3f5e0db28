using System;

[Serializable]
public enum RotaionAxes {
	MouseXAndY = 0,
	MouseX = 1,
	MouseY = 2
}
