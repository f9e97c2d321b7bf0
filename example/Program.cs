using System;

// The start: builds the scene, then plays the commands read from standard input until it ends.
var host = new Host();
string line;
while ((line = Console.ReadLine()) != null) {
	Console.Write(host.Run(line));
}
