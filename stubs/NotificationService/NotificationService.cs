// Stand-in for the notification service that the programs call; not part of the project's own code.
namespace Torvilix.RND.WCF.WebSockect.Service
{
   using Contract;
   using Interfaces;
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.ServiceModel;

   /// <summary>
   /// Keeps each client session's notification types and callback, and pushes every sent
   /// notification to each client that holds a type
   /// </summary>
   [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
   internal class NotificationService : INotificationService
   {
      private readonly Dictionary<string, HashSet<NotificationType>> _types = new Dictionary<string, HashSet<NotificationType>>();
      private readonly Dictionary<string, INotificationServiceCallback> _callbacks = new Dictionary<string, INotificationServiceCallback>();

      private static void Main(string[] args)
      {
         // The address and binding are the programs' own client endpoint.
         var endpoint = new ChannelFactory<INotificationService>("netHttpBinding_INotificationService").Endpoint;
         var host = new ServiceHost(new NotificationService());
         host.AddServiceEndpoint(typeof(INotificationService), endpoint.Binding, endpoint.Address.Uri);
         host.Open();
         Console.WriteLine($"Notification service listening at {endpoint.Address.Uri}, press ENTER to stop");
         Console.ReadLine();
         host.Close();
      }

      private static string SessionId => OperationContext.Current.SessionId;

      public void SubscribeForNotification(List<NotificationType> notificationTypes)
      {
         lock (_types)
         {
            if (!_types.ContainsKey(SessionId))
            {
               _types[SessionId] = new HashSet<NotificationType>();
            }
            _types[SessionId].UnionWith(notificationTypes);
            _callbacks[SessionId] = OperationContext.Current.GetCallbackChannel<INotificationServiceCallback>();
         }
      }

      public void UnsubscribeForNotification(List<NotificationType> notificationTypes)
      {
         lock (_types)
         {
            if (_types.ContainsKey(SessionId))
            {
               _types[SessionId].ExceptWith(notificationTypes);
            }
         }
      }

      public void SendNotification(Notification notification)
      {
         List<KeyValuePair<string, INotificationServiceCallback>> subscribers;
         lock (_types)
         {
            subscribers = _callbacks.Where(callback => _types[callback.Key].Count > 0).ToList();
         }
         foreach (var subscriber in subscribers)
         {
            try
            {
               subscriber.Value.OnNotificationSend(notification);
            }
            catch (Exception)
            {
               // The client has gone without unsubscribing.
               lock (_types)
               {
                  _types.Remove(subscriber.Key);
                  _callbacks.Remove(subscriber.Key);
               }
            }
         }
      }
   }
}
