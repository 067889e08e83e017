// STAND-IN, not the product: command line start of the stand-in indexer (see Indexer.cs).
using System;
using System.Collections.Generic;
using System.Threading;

namespace IndexerStandIn
{
    public static class Program
    {
        /// <summary>
        /// IndexerStandIn --model MODEL [--address 127.0.0.1] [--http-port 80] [--rmi-port 4040]
        /// [--amp-model M] [--rated-power W] [--voltage V] [--resolution BITS] [--motor rotary|linear]
        /// [--axes AXIS1,AXIS21]; runs until the process is stopped.
        /// </summary>
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i]] = args[i + 1];
            }
            string value;
            if (!options.TryGetValue("--model", out value))
            {
                Console.Error.WriteLine("usage: IndexerStandIn --model MODEL [--address 127.0.0.1] [--http-port 80] [--rmi-port 4040] [--amp-model M] [--rated-power W] [--voltage V] [--resolution BITS] [--motor rotary|linear] [--axes AXIS1,AXIS21]");
                return 2;
            }
            var axis = new AxisConfiguration();
            options.TryGetValue("--amp-model", out axis.AmpModel);
            options.TryGetValue("--motor", out axis.MotorType);
            if (options.TryGetValue("--rated-power", out value)) axis.RatedPower = int.Parse(value);
            if (options.TryGetValue("--voltage", out value)) axis.Voltage = int.Parse(value);
            if (options.TryGetValue("--resolution", out value)) axis.EncoderResolution = long.Parse(value);
            if (options.TryGetValue("--axes", out value)) axis.Axes = value.Split(',');

            var address = options.TryGetValue("--address", out value) ? value : "127.0.0.1";
            var httpPort = options.TryGetValue("--http-port", out value) ? int.Parse(value) : 80;
            var rmiPort = options.TryGetValue("--rmi-port", out value) ? int.Parse(value) : 4040;
            new Indexer().Start(address, httpPort, rmiPort, options["--model"], axis);
            Console.WriteLine("Stand-in indexer {0} on {1}: HTTP port {2}, RMI port {3}", options["--model"], address, httpPort, rmiPort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
