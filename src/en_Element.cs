/*
 * Keys of scene elements registered in ElementManager, named as the enum value's text.
 */
public enum en_Element
{
	LevelMain
}
