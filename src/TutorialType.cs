/*
 * Tutorial kinds numbered 0 to 21 with no gaps; None takes 0, the default value of the type.
 */
using UnityEngine;

public enum TutorialType
{
	None = 0,
	Pick = 1,
	Obstracle = 2,
	Sigil = 3,
	Key = 4,
	SpiderWeb = 5,
	Boss = 6,
	Ballance = 7,
	DropDown = 8,
	Bomb = 9,
	Torch = 10,
	Mirror = 11,
	Hatch = 12,
	Epic = 13,
	Super4 = 14,
	Super5 = 15,
	SuperL = 16,
	SuperT = 17,
	Tool = 18,
	Ghost = 19,
	Mine = 20,
	Shooter = 21
};
