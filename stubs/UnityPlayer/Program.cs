// Stand-in for the Unity player: the start of the game here (see README).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
