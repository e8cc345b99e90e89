// The start: builds one build flavour's scene in code (Unity would load it from a scene file, which the project
// does not have) and runs it in the stand-in player, reading console commands from standard input or a script file.
//   dotnet run --project example -- editor [SCRIPT]
//   dotnet run --project example -- player [--webgl] [--mobile] [--lab] [--appstore] [SCRIPT]
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0 || (args[0] != "editor" && args[0] != "player"))
        {
            Console.Error.WriteLine("usage: example editor [SCRIPT] | example player [--webgl] [--mobile] [--lab] [--appstore] [SCRIPT]");
            return 2;
        }
        Scenes.Build(args);
        string script = args.Skip(1).FirstOrDefault(a => !a.StartsWith("--"));
        Player.Run(script == null ? Console.In : new StreamReader(script));     // Console.In stays open: its reader may be waiting for a line
        return 0;
    }
}
