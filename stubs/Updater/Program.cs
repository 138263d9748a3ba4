// Stand-in for the product's updater, which would download and install the newer version. It
// only says what it was asked to do.
using System;

namespace BelraVex.Stubs
{
    static class Updater
    {
        static void Main()
        {
            Console.WriteLine("EVBENOR-Studio-Updater (stand-in) started from " + AppDomain.CurrentDomain.BaseDirectory +
                              ": asked to download and install the newer EVBENOR-Studio. Nothing is downloaded here.");
        }
    }
}
