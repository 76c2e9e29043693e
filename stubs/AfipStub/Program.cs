// Stand-in server for the tax authority's WSAA login and WSFEv1 invoicing services, for runs and
// tests on this machine: mono AfipStub.exe PORT serves both on 127.0.0.1:PORT until stopped.
using System;
using System.Threading;

namespace AfipStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            AfipStubServer server = new AfipStubServer(int.Parse(args[0]));
            server.Start();
            Console.WriteLine("AfipStub escuchando en http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
