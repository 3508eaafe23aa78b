namespace Torvilix.RND.WCF.WebSockect.Tests
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics;
   using System.IO;
   using System.Text;
   using System.Threading;
   using Xunit;

   /// <summary>
   /// Runs the built programs under mono against the notification service stand-in, typing
   /// lines and reading what they print
   /// </summary>
   public class ProgramTests : IDisposable
   {
      private const string Clients = "Torvilix.RND.WCF.WebSockect.Clients/Torvilix.RND.WCF.WebSockect.Clients";
      private const string Listener = "Torvilix.RND.WCF.WebSockect.Listener/Torvilix.RND.WCF.WebSockect.Listener";
      private const string Sender = "Torvilix.RND.WCF.WebSockect.Sender/Torvilix.RND.WCF.WebSockect.Sender";
      private const string ListenerReady = "Write message and press ENTER to send the notification";
      /// <summary>
      /// Four directories above the test assembly's base directory; a base of
      /// X/tests/bin/Debug/net48/ gives X.
      /// </summary>
      private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
      private readonly List<Running> _started = new List<Running>();

      public ProgramTests()
      {
         // xUnit builds a new instance per test, so each test gets its own service, and this text
         // is printed only after the host opens.
         Start("stubs/NotificationService/NotificationService").WaitFor("press ENTER to stop");
      }

      public void Dispose()
      {
         _started.ForEach(running => running.Kill());
      }

      [Fact]
      public void ClientsReceivesWhatItTypesAndEndsOnExitInCapitals()
      {
         Running listener = Start(Listener).WaitFor(ListenerReady);
         Running clients = Start(Clients).WaitFor("Subscription done");
         clients.Type("from clients");
         clients.WaitFor("New Notification Received\n\nMessage :from clients");
         listener.WaitFor("Notification Received :from clients");
         clients.Type("EXIT");
         clients.WaitForExit();
      }

      [Fact]
      public void ListenerReceivesWhatItTypesAndEndsWhenInputCloses()
      {
         Running clients = Start(Clients).WaitFor("Subscription done");
         Running listener = Start(Listener).WaitFor(ListenerReady);
         listener.Type("from listener");
         listener.WaitFor("Notification Received :from listener");
         clients.WaitFor("Message :from listener");
         listener.Process.StandardInput.Close();
         listener.WaitForExit();
      }

      [Fact]
      public void SenderSendsItsFirstNotificationAndEndsOnEnter()
      {
         Running listener = Start(Listener).WaitFor(ListenerReady);
         // The listener's prompt is awaited first so it is already running when the sender sends
         // its first notification without any typed input.
         Running sender = Start(Sender);
         listener.WaitFor("Notification Received :This is my first Notification");
         // An empty line is a bare ENTER.
         sender.Type("");
         sender.WaitForExit();
      }

      private Running Start(string project)
      {
         // For Clients this gives
         // Root/Torvilix.RND.WCF.WebSockect.Clients/bin/Debug/net48/Torvilix.RND.WCF.WebSockect.Clients.exe.
         var running = new Running(Path.Combine(Root, Path.GetDirectoryName(project), "bin/Debug/net48", Path.GetFileName(project) + ".exe"));
         // Recorded before any WaitFor runs, so a program whose wait fails is still killed in
         // Dispose.
         _started.Add(running);
         return running;
      }

      /// <summary>
      /// A program started under mono with its standard input and output redirected
      /// </summary>
      private class Running
      {
         private readonly StringBuilder _output = new StringBuilder();

         public Running(string exe)
         {
            Process = new Process { StartInfo = new ProcessStartInfo("mono", $"\"{exe}\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true } };
            // Both streams feed one buffer, each line followed by '\n'; the handlers run on other
            // threads, hence the lock that Output also takes.
            Process.OutputDataReceived += (sender, line) => { lock (_output) _output.Append(line.Data).Append('\n'); };
            Process.ErrorDataReceived += (sender, line) => { lock (_output) _output.Append(line.Data).Append('\n'); };
            Process.Start();
            Process.BeginOutputReadLine();
            Process.BeginErrorReadLine();
         }

         public Process Process { get; }

         public Running WaitFor(string text)
         {
            // Polls every 100 ms for up to 30 s over all output since start; lines joined by '\n'
            // let a text like "New Notification Received\n\nMessage :from clients" match across
            // lines.
            for (int waited = 0; waited < 30000 && !Output.Contains(text); waited += 100)
            {
               Thread.Sleep(100);
            }
            Assert.True(Output.Contains(text), $"Expected \"{text}\" in:\n{Output}");
            return this;
         }

         public void Type(string line)
         {
            Process.StandardInput.WriteLine(line);
         }

         public void WaitForExit()
         {
            // Fails if the program still runs after 30 s or ends with a nonzero exit code.
            Assert.True(Process.WaitForExit(30000), $"Still running:\n{Output}");
            Assert.Equal(0, Process.ExitCode);
         }

         public void Kill()
         {
            // Only running processes are killed, then given up to 10 s to end.
            if (!Process.HasExited)
            {
               Process.Kill();
               Process.WaitForExit(10000);
            }
         }

         private string Output
         {
            get { lock (_output) return _output.ToString(); }
         }
      }
   }
}
