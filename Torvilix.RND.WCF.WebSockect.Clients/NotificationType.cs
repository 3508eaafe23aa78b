namespace Torvilix.RND.WCF.WebSockect.Contract
{
   /// <summary>
   /// Kinds of notification a client subscribes for
   /// </summary>
   public enum NotificationType
   {
      General
   }
}
