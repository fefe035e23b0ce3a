// The example host: the engine's side of the game as a console program. It loads the first scene
// (LoginView) and reads one command a line from standard input:
//   click <node or path> | type <node> <text> | wait <seconds> | show [node] | send <object> <method> <payload> | quit
// Time moves only on `wait`; the log goes to standard output.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Engine.Start("LoginView");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "click" when words.Length > 1:
                    Console.WriteLine(Engine.Click(string.Join(" ", words, 1, words.Length - 1)));
                    break;
                case "type" when words.Length > 2:
                    Console.WriteLine(Engine.Type(words[1], string.Join(" ", words, 2, words.Length - 2)));
                    break;
                case "wait" when words.Length > 1:
                    Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Engine.Show(words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null));
                    break;
                case "send" when words.Length > 3:
                    Console.WriteLine(Engine.Send(words[1], words[2], words[3]));
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("commands: click <node> | type <node> <text> | wait <seconds> | show [node] | send <object> <method> <payload> | quit");
                    break;
            }
        }
    }
}
