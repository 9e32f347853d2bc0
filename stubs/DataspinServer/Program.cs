// Starts the backend stand-in on 127.0.0.1 at the port given (8765 when none is), until killed.
using System;
using System.IO;
using System.Threading;

namespace DataspinServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			using (var backend = new Backend(args.Length > 0 ? int.Parse(args[0]) : 8765, Path.Combine(AppContext.BaseDirectory, "data.json")))
			{
				Console.WriteLine("backend stand-in listening on 127.0.0.1:" + backend.Port);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
