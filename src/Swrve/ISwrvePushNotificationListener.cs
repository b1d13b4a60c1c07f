using System.Collections.Generic;


namespace Swrve
{
    /// <summary>
    /// Receives push notification payloads as parsed dictionaries.
    /// </summary>
    public interface ISwrvePushNotificationListener {
        /// <summary>
        /// A push notification has been received. 
        /// This is helpful to get the notifications currently running in the tray at any given time.
        /// </summary>
        /// <param name="notificationJson">
        /// The notification data in the form of a dictionary.
        /// </param>
        void OnNotificationReceived(Dictionary<string, object> notificationJson);

        /// <summary>
        /// The user has interacted with the push notification.
        /// </summary>
        /// <param name="notificationJson">
        /// The notification data in the form of a dictionary.
        /// </param>
        void OnOpenedFromPushNotification(Dictionary<string, object> notificationJson);
    }
}
