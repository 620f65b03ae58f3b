// Starts the game: scene 0, then one typed command a line until the input ends ("example android": touch input).
Host.Start(args.Length > 0 && args[0] == "android");
string line;
while ((line = System.Console.ReadLine()) != null)
{
    Host.Do(line);
}
