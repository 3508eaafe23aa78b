/*
 * Runs a console client that subscribes to every notification type, sends each typed line as a
 * notification and prints the notifications the service pushes back. Program itself is the
 * callback object: CallbackInstance wraps it in an InstanceContext, and the lazily created
 * NotificationServiceClient uses that context, so one client and channel serve the whole run.
 * Calls go in this order: subscribe, the send loop, unsubscribe, then Abort.
 */
namespace Torvilix.RND.WCF.WebSockect.Clients
{
   using Contract;
   using Interfaces;
   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Linq;
   using System.ServiceModel;

   /// <summary>
   /// Program class conatining main method and interface from services to callback
   /// </summary>
   internal class Program : INotificationServiceCallback
   {
      private NotificationServiceClient _notificationServiceClient;
      /// <summary>
      /// Holds every value of the NotificationType enum, so subscribe and unsubscribe always cover
      /// all types with the same list.
      /// </summary>
      private readonly List<NotificationType> _notificationTypes = Enum.GetValues(typeof(NotificationType)).Cast<NotificationType>().ToList();
      private InstanceContext _instanceContext;

      private static void Main(string[] args)
      {
         Program program = new Program();
         Console.WriteLine("Write exit to shut down....\n");
         Console.WriteLine("Wait...Subscribing for notifications\n");

         program.SubscribeForNotification();

         Console.WriteLine("Subscription done...Now you can send notifacation\n");

         string line = Console.ReadLine();
         // The loop ends at end of input (a null line) or on "exit" in any letter case. Every
         // other line is sent, empty lines included.
         while (line != null && !line.ToString(CultureInfo.InvariantCulture).ToLower().Equals("exit"))
         {
            program.SendNotification(line);
            Console.WriteLine("Notification has been send......\n");
            line = Console.ReadLine();
         }
         program.UnsubscribeForNotification();
         // Abort tears the channel down at once, without the graceful close exchange.
         program.NotificationServiceClient.Abort();
      }

      #region Properties

      public NotificationServiceClient NotificationServiceClient
      {
         get
         {
            return _notificationServiceClient ?? (_notificationServiceClient = new NotificationServiceClient(CallbackInstance, "netHttpBinding_INotificationService"));
         }
      }

      public InstanceContext CallbackInstance
      {
         get
         {
            return _instanceContext ?? (_instanceContext = new InstanceContext(this));
         }
      }

      #endregion Properties

      #region Public Methods

      /// <summary>
      /// Invoked through the duplex callback channel when the service pushes a notification.
      /// </summary>
      public void OnNotificationSend(Notification notification)
      {
         Console.WriteLine($"New Notification Received\n\nMessage :{notification.NotificationMsg}\nTime :{notification.PostingTime}\n\n");
      }

      #endregion Public Methods

      #region Private Methods

      private void SubscribeForNotification()
      {
         NotificationServiceClient.SubscribeForNotification(_notificationTypes);
      }

      private void UnsubscribeForNotification()
      {
         NotificationServiceClient.UnsubscribeForNotification(_notificationTypes);
      }

      private void SendNotification(string msg)
      {
         NotificationServiceClient.SendNotification(new Notification()
         {
            NotificationMsg = msg,
            PostingTime = DateTime.Now
         });
      }

      #endregion Private Methods
   }
}
