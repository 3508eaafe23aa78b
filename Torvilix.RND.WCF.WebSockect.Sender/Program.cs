/*
 * Sends one notification through a duplex WCF client and waits for Enter. The program is its own
 * callback object: the client is built lazily from an InstanceContext wrapping it, so calls back
 * from the service land in OnNotificationSend.
 */
using System;
using Torvilix.RND.WCF.WebSockect.Clients;
using Torvilix.RND.WCF.WebSockect.Contract;
using System.ServiceModel;
using Torvilix.RND.WCF.WebSockect.Interfaces;

namespace Torvilix.RND.WCF.WebSockect.Sender
{
    class Program : INotificationServiceCallback
    {
        private InstanceContext _callbackInstance;
        private NotificationServiceClient _notificationServiceClient;
        private InstanceContext _instanceContext;

        public NotificationServiceClient NotificationServiceClient
        {
            // Created on first use from the endpoint configuration named here, then reused.
            get { return _notificationServiceClient ?? (_notificationServiceClient = new NotificationServiceClient(CallbackInstance, "netHttpBinding_INotificationService")); }
        }

        public InstanceContext CallbackInstance
        {
            get { return _instanceContext ?? (_instanceContext = new InstanceContext(this)); }
        }

        public void SendNotification()
        {
            var notification = new Notification();
            notification.NotificationMsg = "This is my first Notification";
            notification.PostingTime = DateTime.Now;
            NotificationServiceClient.SendNotification(notification);

        }
        static void Main(string[] args)
        {
            var program = new Program();
            program.SendNotification();     
            // Blocks so the process stays alive while callbacks may still arrive.
            Console.ReadLine();
        }
        /// <summary>
        /// Empty, so callbacks from the service are accepted but ignored.
        /// </summary>
        public void OnNotificationSend(Notification notification)
        {

        }
    }
}
