/*
 * Whether the player has seen an avatar in the shop; stored as PlayerDataAvatarXml.SeenStatus, "0"
 * by default.
 */
public enum AvatarStateSeen
{
	NEW = 0,
	SEEN = 1
}
