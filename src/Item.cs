/*
 * Piece whose particle effect can be switched off when it is placed (sigils and torches).
 */
public class Item : ItemBase
{
    public Xft.XffectComponent particle;
}
