using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: `dotnet run --project example [COMMANDS_FILE]` reads one command a line from the file
/// or from standard input. End of input quits as Application.Quit does.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        bool echo = args.Length > 0 || Console.IsInputRedirected;
        Game.Start();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (echo && line.Trim() != "") Console.WriteLine("> " + line.Trim());
            if (!Game.Execute(line)) break;
        }
        Engine.Quit();
    }
}
