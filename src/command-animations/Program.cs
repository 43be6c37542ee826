/*
 * Builds a game config script that animates one console command from a starting to an ending
 * value. Main asks for the config name, the command, both values, and either a step size or a
 * duration. Each numeric prompt repeats until its input parses. Main then derives the step size
 * and step count and writes them to a .cfg file. Each written line stores one step in a variable
 * named after the config plus its index, then chains to the next index after "wait 1", so running
 * index 0 plays the whole sequence.
 */
using System;
using System.Globalization;
using System.IO;
namespace command_animations
{
    class Program
    {
        static void Main(string[] args)
        {
            //Dots as decimal separators in what is read and written, whatever the system's culture
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            //Настройка внешнего вида
            Console.BackgroundColor = ConsoleColor.Black;
            Console.ForegroundColor = ConsoleColor.Red;
            Console.Clear();

            Console.WriteLine(".-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=.");
            Console.WriteLine("|  cod4 command animations tool  |");
            Console.WriteLine(":  v 1.0                         :");
            Console.WriteLine("'-=-=-=-=-=-=-=-=-=-=-by zorby:)-'\n");
            Console.WriteLine("Use dots as decimal separators and don't use spaces in config names\n");


            Console.Write("Input the name of the config: ");
            string configname = Console.ReadLine();
            // The config name becomes both the file name and part of every variable name the file
            // defines, so a space in it would split the generated set and vstr commands.
            string filename = configname + ".cfg";
            Console.WriteLine();

            Console.Write("Input the command that you want to animate: ");
            string command = Console.ReadLine();
            Console.WriteLine();

            double start_value;
            while (true)
            {
                try
                {
                    Console.Write("Input the starting value: ");
                    start_value = Convert.ToDouble(Console.ReadLine());
                    Console.WriteLine();
                    break;
                }
                catch
                {
                    Console.WriteLine();
                    Console.WriteLine("Incorrect input!");
                    Console.WriteLine();
                }
            }

            double end_value;
            while (true)
            {
                try
                {
                    Console.Write("Input the ending value: ");
                    end_value = Convert.ToDouble(Console.ReadLine());
                    Console.WriteLine();
                    break;
                }
                catch
                {
                    Console.WriteLine();
                    Console.WriteLine("Incorrect input!");
                    Console.WriteLine();
                }
            }

            string mode;
            while (true)
            {
                Console.Write("Set the duration of animation by: increment [i] / time [t]: ");
                mode = Console.ReadLine();
                Console.WriteLine();
                if (mode == "i" || mode == "t") break;
                else
                {
                    Console.WriteLine("Incorrect input!");
                    Console.WriteLine();
                }
            }

            double user_input = 0;
            double increment = 0;
            double iterations = 0;
            
            if (mode == "i")
            {
                while (true)
                {
                    try
                    {
                        Console.Write("Input the increment: ");
                        user_input = Convert.ToDouble(Console.ReadLine());
                        // A zero step would make the step count infinite, so it is rejected like
                        // text that won't parse.
                        if (user_input == 0) throw new FormatException();
                        Console.WriteLine();
                        break;
                    }
                    catch
                    {
                        Console.WriteLine();
                        Console.WriteLine("Incorrect input!");
                        Console.WriteLine();
                    }
                }
                increment = user_input;
                // The step count may be fractional: with start 0, end 1 and step 0.3 it is 3.33,
                // so the loop below writes indices 0 to 3 before the final line.
                iterations = Math.Abs(start_value - end_value) / user_input;
            }
            else if (mode == "t")
            {
                while (true)
                {
                    try
                    {
                        Console.Write("Input the time in seconds: ");
                        user_input = Convert.ToDouble(Console.ReadLine());
                        Console.WriteLine();
                        break;
                    }
                    catch
                    {
                        Console.WriteLine();
                        Console.WriteLine("Incorrect input!");
                        Console.WriteLine();
                    }
                }
                // Time mode fixes 100 steps per second: 2 seconds from 0 to 1 gives 200 steps of
                // 0.005 each.
                increment = Math.Abs(start_value - end_value) / (user_input * 100);
                iterations = user_input * 100;
            }

            // Creating the writer makes the file in the current directory and replaces any earlier
            // file of the same name.
            using (StreamWriter file = new StreamWriter(filename))
            {
                file.WriteLine("//Version 1.0");
                file.WriteLine("//Generated using the command-animations tool by zorby");
                file.WriteLine("//Usage: bind a key to \"vstr " + configname + "0\" (example: bind F10 \"vstr " + configname + "0\")\n");
                file.WriteLine("//Command: " + command);
                file.WriteLine("//Starting value: " + Convert.ToString(start_value));
                file.WriteLine("//Ending value: " + Convert.ToString(end_value));
                // The duration is the step count divided by 100, the same 100 steps per second
                // used in time mode.
                file.WriteLine("//Duration: " + (iterations / 100).ToString() + " seconds");
                file.WriteLine("//Increment: " + Convert.ToString(increment) + "\n");
                double animation_value = start_value;
                double iteration = 0;
                string linetostore = "";
                // Each pass writes index i, holding the current value and a jump to index i+1, so
                // the chain has no gaps up to the final line.
                while (iteration < (iterations))
                {
                    linetostore = "set " + configname + Convert.ToString(iteration) + " \"" + command + " " + Convert.ToString(animation_value) + "; wait 1; vstr " + configname + Convert.ToString((iteration + 1)) + "\"";
                    file.WriteLine(linetostore);
                    iteration += 1;
                    // Direction comes from comparing the endpoints, so the step is applied as a
                    // magnitude. Rounding to 10 places keeps sums like 0.1 + 0.2 from printing
                    // long binary tails. When the endpoints are equal, the value never changes.
                    if (start_value > end_value) animation_value = Math.Round((animation_value - increment), 10);
                    else if (start_value < end_value) animation_value = Math.Round((animation_value + increment), 10);
                }
                // The last index holds the exact ending value and has no vstr, which ends the
                // chain. This applies even when the running value stopped short, as with 0.9
                // instead of 1 in the example above.
                linetostore = "set " + configname + Convert.ToString(iteration) + " \"" + command + " " + Convert.ToString(end_value) + "\"";
                file.Write(linetostore);
                file.Flush();
            }
            Console.WriteLine("Done! Press any key to exit this window.");
            // Keeps the console window open until a line is entered, then the process exits.
            Console.ReadLine();
            Environment.Exit(0);
            
        }
    }
}
