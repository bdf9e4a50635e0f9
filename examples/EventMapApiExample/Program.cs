/*
 * Adds each command-line argument, or three sample texts when there are no arguments, to an
 * XPGenericEventList, skipping any text that TextExists reports as already present. It then prints
 * every item by index and tries FindByText and TextExists.
 */
using System;
using VideoOS.Analytics.EventMapAPI;

namespace EventMapApiExample
{
    /// <summary>
    /// Builds an analytics event list through IXPGenericEventList and reads it back.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            IXPGenericEventList events = new XPGenericEventList();
            string[] texts = args.Length > 0 ? args : new[] { "Plate read", "Plate on watch list", "Unknown plate" };
            foreach (string text in texts)
            {
                // Checking first keeps a repeated argument out of the list.
                if (events.TextExists(text))
                    Console.WriteLine("Already in the list: {0}", text);
                else
                    events.AddEvent(text);
            }

            Console.WriteLine("{0} events:", events.GetCount());
            for (int i = 0; i < events.GetCount(); i++)
                Console.WriteLine("  {0}: {1}", i, events.GetItem(i).Text);

            // texts is never empty here, because either args has entries or the three defaults are
            // used.
            XPGenericEvent found = events.FindByText(texts[0]);
            Console.WriteLine("FindByText(\"{0}\") found {1}", texts[0], found == null ? "nothing" : "\"" + found.Text + "\"");
            Console.WriteLine("TextExists(\"Door opened\"): {0}", events.TextExists("Door opened"));
        }
    }
}
