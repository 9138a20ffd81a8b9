using System.Collections.Generic;

/// <summary>
/// A control's named notifications: other code sends a name with arguments, and the handler the
/// control registered under that name is called with them.
/// </summary>
public class UINotificationHandler
{
    public delegate void NotificationDelgate(object[] args);

    private Dictionary<string, NotificationDelgate> mHandlers = new Dictionary<string, NotificationDelgate>();

    public void Register(string name, NotificationDelgate handler)
    {
        NotificationDelgate handlers;
        mHandlers.TryGetValue(name, out handlers);
        mHandlers[name] = handlers + handler;
    }

    /// <summary>Calls the handlers registered under name; a name nobody registered is logged.</summary>
    public void Send(string name, object[] args)
    {
        NotificationDelgate handlers;
        if (mHandlers.TryGetValue(name, out handlers) && handlers != null)
        {
            handlers(args);
        }
        else
        {
            ssLogger.LogWarning("UINotificationHandler: nobody takes the notification " + name);
        }
    }
}
