// The start: reads the user's commands, one a line, and plays them on the headless engine.
string line;
while ((line = Console.ReadLine()) != null)
{
  Host.Run(line);
}
