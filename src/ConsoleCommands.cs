/*
 * Registers the debug console's commands; the game defines none.
 */
public static class ConsoleCommands
{
    public static void Inits()
    {
    }
}
