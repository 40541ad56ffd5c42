using System;
using Engine.Input;

namespace InputMappingExample
{
    /// <summary>
    /// Prints each mapping of the input mapping file named on the command line.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: InputMappingExample FILE.xml");
                return 2;
            }

            try
            {
                foreach (InputMapping mapping in InputManager.LoadInputMapping(args[0]))
                {
                    Console.WriteLine("{0}: keyboard {1} ({2}), mouse {3} ({4}), controller {5} ({6})", mapping.Name,
                        mapping.KeyboardMapping, Enabled(mapping.IsKeyboardBindingEnabled),
                        mapping.MouseMapping, Enabled(mapping.IsMouseBindingEnabled),
                        mapping.ControllerMapping, Enabled(mapping.IsControllerBindingEnabled));
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        static string Enabled(bool enabled)
        {
            return enabled ? "enabled" : "disabled";
        }
    }
}
