/*
 * Declares the operations a client calls on the notification service: sending a notification, and
 * subscribing or unsubscribing for lists of notification types, with replies pushed through the
 * callback contract named in the attribute.
 */
namespace Torvilix.RND.WCF.WebSockect.Interfaces
{
   using Contract;
   using System.Collections.Generic;
   using System.ServiceModel;

   /// <summary>
   /// Notification service contract; the service answers through INotificationServiceCallback
   /// </summary>
   [ServiceContract(CallbackContract = typeof(INotificationServiceCallback))]
   public interface INotificationService
   {
      [OperationContract]
      void SendNotification(Notification notification);

      [OperationContract]
      void SubscribeForNotification(List<NotificationType> notificationTypes);

      [OperationContract]
      void UnsubscribeForNotification(List<NotificationType> notificationTypes);
   }
}
