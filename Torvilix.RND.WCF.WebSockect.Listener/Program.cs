/*
 * Console client for a duplex notification service: it subscribes to all notification types, then
 * sends each typed line as a notification stamped with the local time. Notifications the service
 * pushes back arrive through OnNotificationSend and are printed. Typing "exit" or reaching end of
 * input unsubscribes and aborts the client.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using Torvilix.RND.WCF.WebSockect.Clients;
using Torvilix.RND.WCF.WebSockect.Contract;
using Torvilix.RND.WCF.WebSockect.Interfaces;

namespace Torvilix.RND.WCF.WebSockect.Listener
{
    class Program:INotificationServiceCallback
    {
        /// <summary>
        /// Init Service client
        /// </summary>
        private NotificationServiceClient _notificationServiceClient;
        /// <summary>
        /// Created on first access with the callback context and a named endpoint configuration, so
        /// subscribe, send and unsubscribe all share one client.
        /// </summary>
        public NotificationServiceClient NotificationServiceClient => _notificationServiceClient ?? (_notificationServiceClient = new NotificationServiceClient(CallbackInstance, "netHttpBinding_INotificationService"));

        private InstanceContext _instanceContext;
        /// <summary>
        /// Wraps this Program instance so the service's callbacks reach OnNotificationSend.
        /// </summary>
        public InstanceContext CallbackInstance => _instanceContext ?? (_instanceContext = new InstanceContext(this));

        /// <summary>
        /// Holds every defined NotificationType value, so subscribing and unsubscribing cover the
        /// same full set.
        /// </summary>
        private readonly List<NotificationType> _notificationTypes = Enum.GetValues(typeof(NotificationType)).Cast<NotificationType>().ToList();
        /// <summary>
        /// Simple infinte loop app that gets the notification from user and sends it
        /// </summary>
        /// <param name="args"></param>
        private static void Main(string[] args)
        {
           
            Program p= new Program();
            p.SubscribeForNotification();/*Subscribe for notification*/

            Console.WriteLine($"Write exit to shut down....\n\n");
            
            Console.WriteLine($"Write message and press ENTER to send the notification\n");
            // The loop stops on "exit" in any letter case, for example "EXIT" lowercases to
            // "exit", or when ReadLine returns null at end of input.
            for (string input = Console.ReadLine(); input != null && !input.ToString(CultureInfo.InvariantCulture).ToLower().Equals("exit"); input = Console.ReadLine())
            {
                p.SendNotification(input);
                Console.WriteLine($"Notification has been send......\n");
                Console.WriteLine($"Write message and press ENTER to send the notification\n");
            }
            p.UnsubscribeForNotification();
            // Abort tears the client down at once rather than through a graceful Close.
            p.NotificationServiceClient.Abort();
            

        }
        /// <summary>
        /// Callback Method
        /// </summary>
        /// <param name="notification"></param>
        public void OnNotificationSend(Notification notification)
        {
            // Runs when the service pushes a notification to this subscriber.
            Console.WriteLine($"Notification Received :{notification.NotificationMsg}\n Time :{notification.PostingTime}");
        }

        private   void SubscribeForNotification()
        {
            NotificationServiceClient.SubscribeForNotification(_notificationTypes);
        }
        private void UnsubscribeForNotification()
        {
            NotificationServiceClient.UnsubscribeForNotification(_notificationTypes);
        }

        private void SendNotification(string msg)
        {
            Notification notification=new Notification();
            notification.NotificationMsg = msg;
            // DateTime.Now gives the sender's local time, not UTC.
            notification.PostingTime = DateTime.Now;
            NotificationServiceClient.SendNotification(notification);
        }

    }
}
