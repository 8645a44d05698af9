// The game's event listener signature for MessageManager (event key and its argument table).
using System.Collections;

public delegate void MessageDelegate(string key, Hashtable hash);
