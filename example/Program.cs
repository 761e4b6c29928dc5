/*
 * Prints to the console whether Validate.ValidateVersion returns true or false.
 */
using System;

namespace Ixmeria.Validate.Example
{
    public class Program
    {
        public static void Main()
        {
            Console.WriteLine("ValidateVersion: " + Validate.ValidateVersion());
        }
    }
}
