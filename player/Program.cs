// The player's actions come on standard input, one a line; the screen is printed after each.
using System;

var player = new Player();
Console.WriteLine(player.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() == "") { continue; }
    Console.WriteLine($"> {line}");
    player.Do(line);
    Console.WriteLine(player.Screen());
}
