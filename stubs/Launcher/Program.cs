// Stand-in for the Android device: starts the app and takes typed touches from stdin.
using System;
using System.Linq;

namespace Launcher
{
    public static class Program
    {
        const string Help = "commands: tap N|TEXT, type N|LABEL TEXT (end with \\n to press enter), pick N I, check N, back, close, answer TEXT, scan CODE, push key=value;key=value, token TEXT, notification, wait SECONDS, media PATH, quit";

        public static void Main()
        {
            var phone = new Phone();
            phone.Start();
            phone.WaitIdle();
            Console.WriteLine(Help);
            Console.WriteLine(phone.Render());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var words = line.Trim().Split(' ', 3);
                var rest = line.Trim().Length > words[0].Length ? line.Trim().Substring(words[0].Length + 1) : "";
                try
                {
                    switch (words[0])
                    {
                        case "tap": if (int.TryParse(rest, out var n)) phone.Tap(n); else phone.Tap(rest); break;
                        case "type":
                            var text = (words.Length > 2 ? words[2] : "").Replace("\\n", "\n");
                            if (int.TryParse(words[1], out var entry)) phone.Type(entry, text); else phone.Type(words[1], text);
                            break;
                        case "pick": phone.Pick(int.Parse(words[1]), int.Parse(words[2])); break;
                        case "check": phone.Check(int.Parse(rest)); break;
                        case "back": phone.Back(); break;
                        case "close": phone.ClosePopup(); break;
                        case "answer": phone.Answer(rest); break;
                        case "scan": phone.Scan(rest); break;
                        case "push": phone.Push(rest.Split(';').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "")); break;
                        case "token": phone.NewToken(rest); break;
                        case "notification": phone.TapNotification(); break;
                        case "wait": System.Threading.Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest))); break;
                        case "media": Environment.SetEnvironmentVariable("NORVAFEN_MEDIA_FILE", rest); break;
                        default: Console.WriteLine(Help); break;
                    }
                    phone.WaitIdle();
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + (e.InnerException ?? e).Message);
                }
                Console.WriteLine(phone.Render());
            }
        }
    }
}
