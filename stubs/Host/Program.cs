// Phone stand-in's entry point: starts the app and reads commands from standard input, one a line
// (tap X, type X TEXT, pick X INDEX, date X YYYY-MM-DD, scroll X, back, flyout, go ROUTE,
// wait SECONDS, scan CODE, photo PATH|cancel, camera allow|deny, show, quit), printing the screen
// after each.
using Host;

var phone = Phone.Start();
Console.WriteLine(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() == "quit" || phone.Finished) break;
    Console.WriteLine($"> {line}");
    Console.WriteLine(phone.Execute(line));
    if (phone.Finished)
    {
        Console.WriteLine("(the app closed)");
        break;
    }
}
