/*
 * Entry point with an empty body; running the program does nothing.
 */
using System;
using CSharpEMD;

namespace EMDColorBasedIMGDistance
{
    class MainX
    {
        [STAThread]
        static void Main(string[] args)
        {
        }
    }
}
