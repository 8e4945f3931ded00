// The start: a console program that does Unity's part. Type a command a line (or pipe them in); "quit" ends.
using System;

Host host = new Host ();
Console.WriteLine (host.screen ());
for (string line; (line = Console.ReadLine ()) != null;) {
	line = line.Trim ();
	try {
		Console.WriteLine (host.run (line));
	} catch (Exception e) {
		Console.WriteLine (e);
	}
	if (line == "quit") {
		break;
	}
}
