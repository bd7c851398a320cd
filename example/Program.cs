// Host: starts the game as a phone would start it, then plays the commands read from standard input
// or from the file named as the first argument.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        GameScene.Load();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Commands.Run(line, Console.Out);
        }
    }
}
