// The start: boots the game on the device and feeds it the commands read from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool lite = false;
        string data = null;
        // Defaults to the tick count, so runs without --seed usually differ from one another.
        int seed = Environment.TickCount;
        string model = "Android Phone";
        int width = 800, height = 480;
        bool apps = false;
        // An option that takes a value matches only when a value follows it. Any other argument,
        // such as a trailing "--seed" with nothing after it, prints the usage line and exits with
        // code 2.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--lite")
            {
                lite = true;
            }
            else if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = System.IO.Path.GetFullPath(args[++i]);
                System.IO.Directory.CreateDirectory(data);
            }
            else if (args[i] == "--seed" && i + 1 < args.Length)
            {
                seed = int.Parse(args[++i]);
            }
            else if (args[i] == "--model" && i + 1 < args.Length)
            {
                model = args[++i];
            }
            else if (args[i] == "--screen" && i + 1 < args.Length && args[i + 1].Split('x').Length == 2)
            {
                // The guard above has already checked for exactly two parts, so "1024x600" gives a
                // width of 1024 and a height of 600.
                string[] size = args[++i].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
            else if (args[i] == "--apps")
            {
                apps = true;
            }
            else
            {
                Console.Error.WriteLine("usage: Host [--lite] [--data DIR] [--seed N] [--model NAME] [--screen WxH] [--apps]   (commands on standard input)");
                return 2;
            }
        }
        // Typed input gets real-time frames. Redirected input, such as a piped script, runs each
        // command with no live frames between them.
        bool terminal = !Console.IsInputRedirected;
        Device.RealTime = terminal;
        Device.Start(lite, data, seed, model, width, height);
        // The Facebook and Twitter apps installed on the phone.
        FacebookAndroid.deviceHasApp = apps;
        TwitterAndroid.deviceHasApp = apps;
        if (terminal)
        {
            RunLive();
        }
        else
        {
            string line;
            // The loop stops at a quit request or at the end of input. A non-blank line is echoed
            // trimmed with "> " before it runs, while a blank line still goes to Device.Run but is
            // not echoed.
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                }
                Report(Device.Run(line));
            }
        }
        // Exits with 0 even when some commands reported errors.
        return 0;
    }

    // From a terminal the frames run in real time while commands are typed.
    static void RunLive()
    {
        // Console.ReadLine blocks, so a reader thread queues the lines while this thread keeps
        // stepping frames.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(delegate ()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            // Marks the end of input, so IsCompleted turns true once the queue is drained and the
            // loop below ends.
            lines.CompleteAdding();
        });
        // As a background thread, a ReadLine still waiting does not keep the process alive after a
        // quit.
        reader.IsBackground = true;
        reader.Start();
        while (!EngineHost.QuitRequested && !lines.IsCompleted)
        {
            string line;
            // TryTake returns at once. Each pass runs either one queued command or, when none is
            // waiting, one frame.
            if (lines.TryTake(out line))
            {
                Report(Device.Run(line));
            }
            else
            {
                Device.Frames(1);
            }
        }
    }

    /// <summary>
    /// A null error means the command succeeded; otherwise the error goes to standard output after
    /// "! ".
    /// </summary>
    static void Report(string error)
    {
        if (error != null)
        {
            Console.WriteLine("! " + error);
        }
    }
}
