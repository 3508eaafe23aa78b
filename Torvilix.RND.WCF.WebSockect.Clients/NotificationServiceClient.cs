/*
 * Wraps a WCF duplex channel for INotificationService. Each contract method passes its argument
 * unchanged to the proxy channel that DuplexClientBase creates. The InstanceContext given to a
 * constructor supplies the object that receives the server's callbacks.
 */
namespace Torvilix.RND.WCF.WebSockect.Clients
{
   using Contract;
   using Interfaces;
   using System.Collections.Generic;
   using System.ServiceModel;

   /// <summary>
   /// Notification Service Client class
   /// </summary>
   public class NotificationServiceClient : DuplexClientBase<INotificationService>, INotificationService
   {
      public NotificationServiceClient(InstanceContext callbackInstance) : base(callbackInstance)
      {
      }

      /// <summary>
      /// Endpoint address and binding come from the endpoint with this name in the application
      /// configuration file, not from code.
      /// </summary>
      public NotificationServiceClient(InstanceContext callbackInstance, string endpointConfigurationName) :
         base(callbackInstance, endpointConfigurationName)
      {
      }

      public void SendNotification(Notification notification)
      {
         Channel.SendNotification(notification);
      }

      public void SubscribeForNotification(List<NotificationType> notificationTypes)
      {
         Channel.SubscribeForNotification(notificationTypes);
      }

      public void UnsubscribeForNotification(List<NotificationType> notificationTypes)
      {
         Channel.UnsubscribeForNotification(notificationTypes);
      }
   }
}
