namespace Torvilix.RND.WCF.WebSockect.Interfaces
{
   using Contract;
   using System.ServiceModel;

   /// <summary>
   /// Callback contract the service pushes notifications through
   /// </summary>
   public interface INotificationServiceCallback
   {
      [OperationContract(IsOneWay = true)]
      void OnNotificationSend(Notification notification);
   }
}
