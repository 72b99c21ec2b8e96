// The start: a console host that builds each scene the game loads and runs the frame loop.
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
