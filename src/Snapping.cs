/// <summary>
/// Values 0–8 equal column times three plus row, e.g. Right = 2*3+1 = 7.
/// </summary>
public enum Snapping
{
	LeftTop = 0,

	Left = 1,

	LeftBottom = 2,

	Top = 3,

	Center = 4,

	Bottom = 5,

	RightTop = 6,

	Right = 7,

	RightBottom = 8,

	Custom = 9,

	OnlyLeft = 10,

	OnlyRight = 11
}
