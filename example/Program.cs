// The start: a console host that builds each scene the game loads, runs the frame loop and takes
// typed commands, one a line, from a script file named as the argument or from standard input.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Commands.Start();
        Console.Write(Commands.Show());
        for (string line; (line = input.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            try
            {
                if (!Commands.Run(line, Console.Out)) break;
            }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }
        return 0;
    }
}
