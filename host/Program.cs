using System;

namespace Host
{
    // dotnet run --project host [-- SCENE]: starts at SCENE ("Loading" by default), runs the commands read from standard input, then prints the screen.
    public static class Program
    {
        public static int Main(string[] args)
        {
            Session session = new Session();
            try
            {
                session.Start(args.Length > 0 ? args[0] : "Loading");
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            string line;
            while (!session.Ended && (line = Console.In.ReadLine()) != null)
            {
                string answer = session.Run(line);
                if (answer.Length > 0) Console.Write(answer);
            }
            Console.Write(session.Screen());
            session.Quit();
            return 0;
        }
    }
}
