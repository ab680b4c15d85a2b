using System;

namespace WinMaster
{
    static class Program
    {
        /// <summary>
        /// The entry point: the single instance controller creates and runs the main form.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            new SingleInstanceController().Run(args);
        }
    }
}
