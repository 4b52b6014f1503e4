// Stand-in for the external TCP area-lock server: runs AreaLockServer on 127.0.0.1 (port from the first argument, default 8899).
using System;
using System.Threading;

namespace LockServer
{
    class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8899;
            new AreaLockServer().Start(port);
            Console.WriteLine("Area-lock server on 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
