// The start: builds the scene named (Menu by default), then runs the commands typed, one a line.
using System;

Host host = new Host(args.Length > 0 ? args[0] : "Menu");
Console.Write(host.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
	Console.WriteLine("> " + line);
	host.Command(line);
	Console.Write(host.Screen());
}
