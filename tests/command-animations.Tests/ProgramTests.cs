/*
 * Runs the command-animations program as a child process, feeds it scripted answers on standard
 * input, and checks the .cfg file it writes and what it prints. Run gives each call its own
 * temporary working folder, so the config lands there under the first answer's name and tests do
 * not share files. The facts cover increment mode, time mode with a falling value, and
 * re-prompting on bad answers.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace command_animations.Tests
{
    public class ProgramTests
    {
        //Starts the built program in a fresh folder, answers its prompts and returns the config it wrote and what it printed
        static (string config, string output) Run(params string[] answers)
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets a distinct
            // folder name.
            string folder = Path.Combine(Path.GetTempPath(), "command-animations-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // The program's dll is taken from the test assembly's output folder.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "command-animations.dll"));
            //A culture with a comma as decimal separator: dots must still be read and written
            start.Environment["LC_ALL"] = "de_DE.UTF-8";
            string output;
            using (Process process = Process.Start(start))
            {
                // Reading starts before any input is written, so a full output pipe cannot stall
                // the child while the test waits for it.
                var reading = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.Write(string.Join("\n", answers) + "\n");
                // Closing input gives the child end-of-file instead of leaving it waiting for more
                // answers.
                process.StandardInput.Close();
                if (!process.WaitForExit(30000))
                {
                    // Kill(true) also ends child processes, and Assert.Fail then throws, so
                    // nothing below runs.
                    process.Kill(true);
                    Assert.Fail("The program did not end");
                }
                output = reading.Result;
            }
            // The file name comes from the first answer, e.g. "anim" gives anim.cfg.
            string config = File.ReadAllText(Path.Combine(folder, answers[0] + ".cfg"));
            Directory.Delete(folder, true);
            return (config, output);
        }

        [Fact]
        public void IncrementModeWritesTheWholeConfig()
        {
            // From 65 to 80 in steps of 2.5 takes six steps, so seven lines: each waits one frame
            // and chains to the next, and the last only sets 80.
            var (config, _) = Run("anim", "cg_fov", "65", "80", "i", "2.5");
            Assert.Equal(
                "//Version 1.0\n" +
                "//Generated using the command-animations tool by zorby\n" +
                "//Usage: bind a key to \"vstr anim0\" (example: bind F10 \"vstr anim0\")\n\n" +
                "//Command: cg_fov\n" +
                "//Starting value: 65\n" +
                "//Ending value: 80\n" +
                "//Duration: 0.06 seconds\n" +
                "//Increment: 2.5\n\n" +
                "set anim0 \"cg_fov 65; wait 1; vstr anim1\"\n" +
                "set anim1 \"cg_fov 67.5; wait 1; vstr anim2\"\n" +
                "set anim2 \"cg_fov 70; wait 1; vstr anim3\"\n" +
                "set anim3 \"cg_fov 72.5; wait 1; vstr anim4\"\n" +
                "set anim4 \"cg_fov 75; wait 1; vstr anim5\"\n" +
                "set anim5 \"cg_fov 77.5; wait 1; vstr anim6\"\n" +
                "set anim6 \"cg_fov 80\"",
                config);
        }

        [Fact]
        public void TimeModeStepsAFallingValueDown()
        {
            // The last six lines hold five steps of 0.04 from 1.2 down to 1.
            string[] lines = Run("zoom", "cg_fovscale", "1.2", "1", "t", "0.05").config.Split('\n');
            Assert.Contains("//Duration: 0.05 seconds", lines);
            Assert.Equal(new[]
            {
                "set zoom0 \"cg_fovscale 1.2; wait 1; vstr zoom1\"",
                "set zoom1 \"cg_fovscale 1.16; wait 1; vstr zoom2\"",
                "set zoom2 \"cg_fovscale 1.12; wait 1; vstr zoom3\"",
                "set zoom3 \"cg_fovscale 1.08; wait 1; vstr zoom4\"",
                "set zoom4 \"cg_fovscale 1.04; wait 1; vstr zoom5\"",
                "set zoom5 \"cg_fovscale 1\""
            }, lines[^6..]);
        }

        [Fact]
        public void WrongAnswersAreAskedAgain()
        {
            var (config, output) = Run("check", "timescale", "fast", "1", "", "2", "x", "i", "0", "1");
            // Splitting on the message yields one more piece than it occurs; the rejected answers
            // are "fast", the empty line, "x" and "0".
            Assert.Equal(4, output.Split("Incorrect input!").Length - 1);
            string[] lines = config.Split('\n');
            Assert.Equal("set check0 \"timescale 1; wait 1; vstr check1\"", lines[^2]);
            Assert.Equal("set check1 \"timescale 2\"", lines[^1]);
        }
    }
}
