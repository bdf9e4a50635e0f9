using System;
using System.ServiceModel;

namespace AnalyticsServerApiExample
{
    /// <summary>
    /// Sends two alerts to the web service stand-in on 127.0.0.1 at the port given, then copies and
    /// releases a native block.
    /// </summary>
    static class Program
    {
        static unsafe void Main(string[] args)
        {
            // int.Parse throws when no argument is given or it is not a number; host and channel
            // both use this address.
            Uri address = new Uri("http://127.0.0.1:" + int.Parse(args[0]) + "/GenericXmlAlertWebService");
            using (ServiceHost host = new ServiceHost(new GenericXmlAlertWebService(), address))
            {
                host.AddServiceEndpoint(typeof(IGenericXmlAlertWebService), new BasicHttpBinding(), "");
                // The host is opened before the channel makes its first call, so that InsertXml
                // finds a listener.
                host.Open();

                ChannelFactory<IGenericXmlAlertWebService> factory =
                    new ChannelFactory<IGenericXmlAlertWebService>(new BasicHttpBinding(), new EndpointAddress(address));
                IGenericXmlAlertWebService service = factory.CreateChannel();
                Console.WriteLine("Well-formed transaction: {0}", service.InsertXml("token", Guid.NewGuid(), DateTime.Now,
                    "<transaction><plate>AB12345</plate></transaction>", new byte[0], "Plate read", "1"));
                // The plate element is never closed, so this transaction XML is not well-formed.
                Console.WriteLine("Broken XML: {0}", service.InsertXml("token", Guid.NewGuid(), DateTime.Now,
                    "<transaction><plate>AB12345</transaction>", new byte[0], "Plate read", "2"));
                factory.Close();
            }

            std.NativeBlock source, target;
            byte* bytes = (byte*)&source;
            // Byte i holds i + 1, wrapping past 255, so the copied block differs from an all-zero
            // one.
            for (int i = 0; i < sizeof(std.NativeBlock); i++)
                bytes[i] = (byte)(i + 1);
            std.NativeBlock.AssignFrom(&target, &source);
            Console.WriteLine("Copied block:   {0}", BitConverter.ToString(ToArray(&target)));
            std.NativeBlock.Release(&target);
            Console.WriteLine("Released block: {0}", BitConverter.ToString(ToArray(&target)));
        }

        /// <summary>
        /// Copies the block byte by byte into a managed array so that BitConverter can print it;
        /// block must point at a whole NativeBlock.
        /// </summary>
        private static unsafe byte[] ToArray(std.NativeBlock* block)
        {
            byte[] result = new byte[sizeof(std.NativeBlock)];
            for (int i = 0; i < result.Length; i++)
                result[i] = ((byte*)block)[i];
            return result;
        }
    }
}
