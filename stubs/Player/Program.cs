// The Unity player stand-in's terminal: starts the game and reads one command a line from
// standard input (or the file named as the first argument):
//   print                 print the screen (the tree under GRoot)
//   click PATH            click the object at PATH (names from GRoot, e.g. MainLogin/contentPane/login)
//   type PATH TEXT        type TEXT into the input at PATH
//   choose PATH INDEX     choose entry INDEX of a combo box or list
//   touch X Y [N]         touch the stage at screen point X,Y and hold for N frames (default 1)
//   wait N                run N frames (a frame is 1/30 s of game time)
//   quit                  stop
// Lines starting with # are skipped. Every command is followed by one frame.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Player.Start();
        Player.Frames(1);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("> " + line);
            try
            {
                switch (parts[0])
                {
                    case "print": Console.Write(Player.Screen()); break;
                    case "click": Player.Click(parts[1]); break;
                    case "type": Player.Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty); break;
                    case "choose": Player.Choose(parts[1], int.Parse(parts[2])); break;
                    case "wait": Player.Frames(int.Parse(parts[1])); break;
                    case "touch":
                        string[] xy = (parts[1] + " " + (parts.Length > 2 ? parts[2] : string.Empty)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        Player.Touch(float.Parse(xy[0]), float.Parse(xy[1]), xy.Length > 2 ? int.Parse(xy[2]) : 1);
                        break;
                    case "quit": return 0;
                    default: Console.WriteLine("unknown command: " + parts[0]); break;
                }
                Player.Frames(1);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
        return 0;
    }
}
