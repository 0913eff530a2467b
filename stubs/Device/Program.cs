// Stand-in for an Android phone running the app: boots it and shows its screen after each command read from stdin.
using System;
using System.Linq;
using System.Reflection;
using StandIn;

var data = args.SkipWhile(a => a != "--data").Skip(1).FirstOrDefault()
    ?? typeof(Phone).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "DataDir").Value;
var phone = Phone.Boot(typeof(brisaro.appcustomer.droid.MainActivity).Assembly, data);
Console.WriteLine(phone.Screen);
Console.WriteLine("commands: tap N | type N TEXT | back | open URI | gps LAT LON ACCURACY | push [TEXT] | quit");
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
    Console.WriteLine(phone.Do(line));
phone.Quit();
