// The start: plays the house from commands on standard input, one a line.
using System;

var house = new House();
Console.WriteLine(house.Command("help"));
string line;
while ((line = Console.ReadLine()) != null)
{
    var reply = house.Command(line);
    if (reply != null)
        Console.WriteLine(reply);
    Console.WriteLine(house.Screen());
}
