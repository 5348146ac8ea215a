// The phone stand-in's console: one command a line from standard input, the screen after each.
using System;

var phone = new Briletec.Phone.Phone();
Console.WriteLine(phone.Start());
string line;
while (!phone.Exited && (line = Console.ReadLine()) != null)
{
    if (line.Trim() == "quit")
        break;
    if (line.Trim().Length > 0)
        Console.WriteLine(phone.Run(line));
}
phone.Dispose();
