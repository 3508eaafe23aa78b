namespace Torvilix.RND.WCF.WebSockect.Contract
{
   using System;
   using System.Runtime.Serialization;

   /// <summary>
   /// Notification sent by a client and pushed by the service to every subscriber
   /// </summary>
   [DataContract]
   public class Notification
   {
      [DataMember]
      public string NotificationMsg { get; set; }

      [DataMember]
      public DateTime PostingTime { get; set; }
   }
}
